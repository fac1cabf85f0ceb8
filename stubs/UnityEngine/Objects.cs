// Stand-in for the Unity engine: objects, components, the transform hierarchy and scripts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        // copies a GameObject with its components into the scene, at the original's pose
        public static Object Instantiate(Object original) {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.components.Clear();
            foreach(Component component in source.components) {
                Component clone = component.clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            return copy;
        }
        // the object leaves the scene at the end of the frame
        public static void Destroy(Object obj) {
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object {
        public string tag;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
        // in the order that they were made
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        internal Component clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component {
        internal bool started;

        // runs to the first yield at once, then on in the frames that its waits end
        public void StartCoroutine(IEnumerator routine) {
            Engine.resume(routine);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // position and rotation are world values, the local ones relative to the parent
    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set => SetParent(value);
        }
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        // keeps the world pose
        public void SetParent(Transform newParent) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform = newParent;
            position = worldPosition;
            rotation = worldRotation;
        }
        // turns forward toward the point, with no roll
        public void LookAt(Vector3 point) {
            Vector3 to = point - position;
            float flat = System.MathF.Sqrt(to.x * to.x + to.z * to.z);
            rotation = Quaternion.Euler(System.MathF.Atan2(-to.y, flat) * Mathf.Rad2Deg, System.MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0);
        }
    }
}
