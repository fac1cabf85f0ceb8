// Stand-in for the Unity engine: the frame loop, time, input, screen, resources and PlayerPrefs.
// Engine is the host's hook: the example (or a test) builds a scene, then calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();

        // a new, empty scene
        public static void Reset() {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            Physics.reset();
            Resources.prefabs.Clear();
            Input.reset();
            Time.frameCount = 0;
        }

        // one frame: Start, FixedUpdate, trigger messages, Update, due coroutines, then the destroyed objects leave
        public static void Frame() {
            Time.frameCount++;
            List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach(MonoBehaviour script in scripts.Where(s => !s.started)) {
                script.started = true;
                call(script, "Start");
            }
            foreach(MonoBehaviour script in scripts) call(script, "FixedUpdate");
            Physics.triggers();
            foreach(MonoBehaviour script in scripts) call(script, "Update");
            foreach(var due in routines.Where(r => r.at <= Time.time).ToList()) {
                routines.Remove(due);
                resume(due.routine);
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Input.endFrame();
        }

        internal static void resume(IEnumerator routine) {
            if(routine.MoveNext()) routines.Add((routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
        }
        internal static void send(GameObject target, string message, params object[] arguments) {
            foreach(MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList()) call(script, message, arguments);
        }
        static void call(MonoBehaviour script, string method, params object[] arguments) {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
        }
    }

    public static class Time {
        internal static int frameCount;

        public static float deltaTime => 1f / 60;
        internal static double time => frameCount / 60.0;
    }

    public static class Screen {
        public static int width = 800, height = 600;
    }

    // the host sets the pointer, the left button and the axes
    public static class Input {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool heldBefore;

        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonUp(int button) => heldBefore && !mouseHeld;
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        internal static void endFrame() {
            heldBefore = mouseHeld;
        }
        internal static void reset() {
            mousePosition = Vector3.zero;
            mouseHeld = heldBefore = false;
            axes.Clear();
        }
    }

    public static class Resources {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // the editor's part: the host hands in a prefab, which leaves the scene
        public static void Add(GameObject prefab) {
            Engine.objects.Remove(prefab);
            prefabs[prefab.name] = prefab;
        }
        public static Object Load(string path, Type systemTypeInstance) => prefabs[path];
    }

    // kept in a file in the working folder, so that the values last from one run to the next
    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> read() {
            return values ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        static void write() {
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
        public static void SetString(string key, string value) {
            read()[key] = value;
            write();
        }
        public static string GetString(string key) => read().GetValueOrDefault(key, "");
        public static void DeleteAll() {
            read().Clear();
            write();
        }
    }
}
