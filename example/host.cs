// The host's part, which Unity's editor and player would do: builds the scene and the prefabs, runs
// the frame loop, and passes the user's mouse, keys and button clicks in from standard input.
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

public class host {
    /// <summary>
    /// Set by build and used by command for size, save and load, so command needs build to have run
    /// first.
    /// </summary>
    static gameManager manager;

    static void Main() {
        build();
        string line;
        while((line = Console.ReadLine()) != null) {
            command(line, Console.Out);
        }
    }

    /// <summary>
    /// A new scene as the editor holds it, and its first frame.
    /// </summary>
    public static void build() {
        // Clears the previous scene, physics, prefabs and input, so build can run again from
        // nothing, as the tests do before each test.
        Engine.Reset();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>().fieldOfView = 60;
        camera cameraScript = mainCamera.AddComponent<camera>();
        cameraScript.speed = 90;
        cameraScript.distance = 10;
        manager = new GameObject("gameManager").AddComponent<gameManager>();
        manager.rowNumber = 3;
        new GameObject("rubik");
        new GameObject("rotateBox");
        GameObject innerBar = new GameObject("innerBar");
        // The bar's box runs from its centre out to 0.5 along its own z, so once LookAt aims it,
        // its far end passes the face plates at 0.25 and enters the one in that direction.
        box(innerBar, new Vector3(0, 0, 0.25f), new Vector3(0.02f, 0.02f, 0.5f), false);
        innerBar.AddComponent<colliderInnerBar>();
        // the face plates: a small cube centred like the puzzle
        plate("blueFace", new Vector3(0.25f, 0, 0), new Vector3(0.01f, 0.5f, 0.5f));
        plate("greenFace", new Vector3(-0.25f, 0, 0), new Vector3(0.01f, 0.5f, 0.5f));
        plate("whiteFace", new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.01f, 0.5f));
        plate("yellowFace", new Vector3(0, -0.25f, 0), new Vector3(0.5f, 0.01f, 0.5f));
        plate("orangeFace", new Vector3(0, 0, 0.25f), new Vector3(0.5f, 0.5f, 0.01f));
        plate("redFace", new Vector3(0, 0, -0.25f), new Vector3(0.5f, 0.5f, 0.01f));
        // the prefabs that Resources.Load gives
        GameObject touchCube = new GameObject("touchCube") { tag = "touchCube" };
        box(touchCube, Vector3.zero, new Vector3(1.1f, 1.1f, 1.1f), false);
        // Add takes the prefab out of the scene, so the template itself is never hit by a raycast
        // nor counted by FindGameObjectsWithTag.
        Resources.Add(touchCube);
        Resources.Add(new GameObject("basicCube") { tag = "basicCube" });
        Engine.Frame();
    }
    static void plate(string face, Vector3 position, Vector3 size) {
        GameObject plate = new GameObject(face);
        plate.transform.localPosition = position;
        // The plate's box is a trigger, so the bar, whose box is not, still gets OnTriggerEnter on
        // entering it.
        box(plate, Vector3.zero, size, true);
    }
    static void box(GameObject owner, Vector3 center, Vector3 size, bool isTrigger) {
        BoxCollider collider = owner.AddComponent<BoxCollider>();
        collider.center = center;
        collider.size = size;
        collider.isTrigger = isTrigger;
    }

    /// <summary>
    /// One line of the user's input: size N, mouse X Y, down, up, keys H V, wait S, save, load, show.
    /// </summary>
    public static void command(string line, TextWriter output) {
        // A later word that is not a number makes float.Parse throw, and a command given too few
        // numbers throws on reading number[0] or number[1].
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] number = word.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        // An empty or blank line gives null here, which falls to default: nothing happens and no
        // frame runs.
        switch(word.FirstOrDefault()) {
            case "size": manager.rowNumberChange(number[0]); break;
            case "mouse": Input.mousePosition = new Vector3(number[0], number[1], 0); break;
            case "down": Input.mouseHeld = true; break;
            case "up": Input.mouseHeld = false; break;
            case "keys":
                Input.axes["Horizontal"] = number[0];
                Input.axes["Vertical"] = number[1];
                // No frame: the axes only act in the frames a later wait runs, and they hold until
                // the next keys.
                return;
            case "wait":
                // Runs round(S × 60) frames at the engine's fixed 1/60 s: wait 0.5 runs 30 frames,
                // wait 1 runs 60.
                for(int frame = 0; frame < Math.Round(number[0] * 60); frame++) {
                    Engine.Frame();
                }
                return;
            case "save": manager.Save(); break;
            case "load": manager.Load(); break;
            case "show":
                show(output);
                return;
            default: return;
        }
        // One frame after each mouse, button, size, save or load command, so down and up land in
        // different frames and the release reads as a button-up.
        Engine.Frame();
    }
    static void show(TextWriter output) {
        camera cameraScript = GameObject.Find("Main Camera").GetComponent<camera>();
        output.WriteLine("camera " + text(cameraScript.horizonAngle, cameraScript.verticalAngle, cameraScript.distance));
        output.WriteLine("face " + GameObject.Find("innerBar").GetComponent<colliderInnerBar>().currentFace);
        foreach(GameObject piece in GameObject.FindGameObjectsWithTag("basicCube")) {
            output.WriteLine("piece " + text(piece.transform.position.x, piece.transform.position.y, piece.transform.position.z) + " " + text(piece.transform.eulerAngles.x, piece.transform.eulerAngles.y, piece.transform.eulerAngles.z));
        }
    }
    static string text(params float[] values) {
        // Rounds to two places and adds 0.0 so a negative zero prints as 0.00, not -0.00: -0.001
        // rounds to -0, and -0 + 0.0 is +0.
        return string.Join(" ", values.Select(v => (Math.Round(v, 2) + 0.0).ToString("F2", CultureInfo.InvariantCulture)));
    }
}
