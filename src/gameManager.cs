/*
 * Runs a Rubik-style cube in Unity. It builds the outer pieces of a grid that is rowNumber pieces
 * on each side, turns one layer when a mouse drag crosses two touch targets on the same face, and
 * saves and restores the state through PlayerPrefs. Each frame, Update calls cubePoint, which
 * records up to two hits with their face names, and then arrangeCubes, which rebuilds only after
 * rowNumber changes. A matching pair parents one layer of visible pieces to rotateBox and eases
 * the box toward a quarter turn; the zeroBack coroutine later snaps it, detaches the pieces and
 * clears the shared selection fields. Touch targets are never moved here, so they keep the solved
 * grid while the visible pieces carry the turned state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gameManager : MonoBehaviour {
    GameObject cameraObject;
    Camera mainCamera;
    /// <summary>
    /// Custom camera component whose speed, horizonAngle, verticalAngle and distance are written by
    /// Save and restored by Load.
    /// </summary>
    camera cameraScript;
    /// <summary>
    /// Reused every frame by cubePoint for the mouse raycast and its result.
    /// </summary>
    RaycastHit hit;
    Ray ray;
    GameObject rubik;
    /// <summary>
    /// Label of the current turn's target Euler angles, written as "(x, y, z)"; rotateCubeDebug
    /// turns it back into an exact rotation and zeroBack empties it.
    /// </summary>
    string rotateCubeStas;
    /// <summary>
    /// Visible pieces: the ones that turn and the ones that are saved; index k matches
    /// cubeTouchArray[k] only in a freshly built solved layout.
    /// </summary>
    List <GameObject> cubeArray = new List <GameObject>();
    /// <summary>
    /// Fixed hit targets, one per outer grid slot, tagged touchCube; cubePoint reads their
    /// positions to find the layer to turn.
    /// </summary>
    List <GameObject> cubeTouchArray = new List <GameObject>();
    /// <summary>
    /// Number of pieces created in the current build, which is also the list index of the piece
    /// just added.
    /// </summary>
    int cubeNumber;
    /// <summary>
    /// rowNumber is the wanted side length; oldRowNumber is the side length of the last build, and
    /// arrangeCubes rebuilds whenever the two differ.
    /// </summary>
    public int rowNumber;
    public int oldRowNumber;
    public bool destroyBasicCube;
    GameObject innerBar;
    /// <summary>
    /// Provides currentFace, the face name stored with each hit.
    /// </summary>
    colliderInnerBar colliderInnerBar;
    /// <summary>
    /// Pivot for a turn: the chosen layer is parented to it and it is rotated; then the pieces are
    /// detached and it goes back to identity.
    /// </summary>
    GameObject rotateBox;

    /// <summary>
    /// First and second touched slots, where Vector3.zero means empty; no outer slot sits at the
    /// origin unless rowNumber is 1, whose only piece is there.
    /// </summary>
    Vector3[] pointCubePos = new Vector3[] {Vector3.zero, Vector3.zero};
    /// <summary>
    /// True from the frame a layer is chosen until zeroBack finishes; while it is true, releasing
    /// the mouse keeps the selection.
    /// </summary>
    bool phaseRotationAct;
    /// <summary>
    /// Set while one zeroBack is waiting, so the calls Update starts on the following frames return
    /// at once.
    /// </summary>
    bool zeroBackAct;
    /// <summary>
    /// Face names captured with each slot; empty when the slot is unset.
    /// </summary>
    string[] pointFace = new string[] {string.Empty, string.Empty};
    /// <summary>
    /// Slerp factor per second: at 60 fps, t is about 0.25, so each frame closes a quarter of the
    /// remaining angle.
    /// </summary>
    float rotateTime = 15;

    /// <summary>
    /// Seconds a turn animates before zeroBack snaps it; at 60 fps that is about 27 frames, leaving
    /// roughly 90 × 0.75^27 ≈ 0.04 degrees for the snap.
    /// </summary>
    float rotateRecover = 0.45f;
    /// <summary>
    /// Distance between the centres of neighbouring slots along each axis.
    /// </summary>
    float cubeGap = 1.1f;
    /// <summary>
    /// Public flag flipped by every Load that finds saved data.
    /// </summary>
    public bool loadChange = true;

    /// <summary>
    /// Load writes into cameraScript, so the component lookups must come before it.
    /// </summary>
    void Start() {
        cameraObject = GameObject.Find ("Main Camera");
        mainCamera = cameraObject.GetComponent<Camera>();
        cameraScript = cameraObject.GetComponent<camera>();
        rubik = GameObject.Find ("rubik");
        innerBar = GameObject.Find ("innerBar");
        colliderInnerBar = innerBar.GetComponent <colliderInnerBar>();
        rotateBox = GameObject.Find ("rotateBox");

        Load();
    }

    /// <summary>
    /// Input is handled before any rebuild, so a rowNumber change takes effect at the end of the
    /// same frame.
    /// </summary>
    void Update() {
        cubePoint();
        arrangeCubes();
    }
    /// <summary>
    /// Turns a mouse drag into a layer turn. While the left button is held, the first touchCube hit
    /// fills slot 0 and a later hit on a different slot fills slot 1, each with the face name
    /// reported at that moment. When both names are equal, the axis the two slots share picks the
    /// layer and the rotation axis, and the order of the other coordinate picks the direction.
    /// </summary>
    void cubePoint() {
        ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if(Input.GetMouseButton(0)) {
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.gameObject.tag == "touchCube") { //avoid other objects touch
                    // Slot 0 is filled once per drag and holds until zeroBack or a mouse release
                    // clears it.
                    if(pointCubePos[0] == Vector3.zero) {
                        pointCubePos[0] = hit.collider.gameObject.transform.localPosition;
                        pointFace[0] = colliderInnerBar.currentFace;
                    }
                    // Touch cubes have no parent, so their world position and the stored local one
                    // are the same kind of value; Unity's Vector3 equality allows a tiny
                    // tolerance.
                    if(pointCubePos[0] != Vector3.zero && hit.collider.gameObject.transform.position != pointCubePos[0] && pointCubePos[1] == Vector3.zero) {
                        pointCubePos[1] = hit.collider.gameObject.transform.localPosition;
                        pointFace[1] = colliderInnerBar.currentFace;
                    }
                }
            }
        }

        // Blue pair: a shared y turns the horizontal layer at that y about the Y axis, with the
        // direction taken from the z order; a shared z turns the layer at that z about the Z axis,
        // with the direction taken from the y order.
        if(pointFace[0] == "blueFace" && pointFace[1] == "blueFace") {
            // Exact float equality holds because touch cubes never move, and slots with the same
            // grid index get the same computed coordinate.
            if(pointCubePos[0].y == pointCubePos[1].y) { //same y   //front + back
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    // The band of ±0.1 around the layer catches every visible piece in it while
                    // staying well inside the 1.1 gap to the next layer, so small drift from
                    // repeated turns still matches.
                    if(cube.transform.position.y > pointCubePos[0].y - 0.1f) {
                        if(cube.transform.position.y < pointCubePos[0].y + 0.1f) {
                            // SetParent keeps each piece's world pose, so the pieces start from
                            // where they are and then follow rotateBox.
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].z < pointCubePos[1].z) {
                    // Slerp runs every frame toward a fixed target, so the turn eases in rather
                    // than moving at a constant rate.
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, -90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, -90, 0)";
                }
                if(pointCubePos[0].z > pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 90, 0)";
                }
            }
            if(pointCubePos[0].z == pointCubePos[1].z) { //same z
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.z > pointCubePos[0].z - 0.1f) {
                        if(cube.transform.position.z < pointCubePos[0].z + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].y < pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, 90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, 90)";
                }
                if(pointCubePos[0].y > pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, -90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, -90)";
                }
            }
            // This runs every frame while both face names match; zeroBack lets only the first of
            // these calls wait, and that one clears pointFace when it ends the turn.
            StartCoroutine(zeroBack(rotateRecover));
        }

        // Red pair: a shared y turns the layer about Y, with the direction taken from the x order;
        // a shared x turns the layer at that x about X, with the direction taken from the y order.
        if(pointFace[0] == "redFace" && pointFace[1] == "redFace") {
            if(pointCubePos[0].y == pointCubePos[1].y) { //same y   //right + left
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.y > pointCubePos[0].y - 0.1f) {
                        if(cube.transform.position.y < pointCubePos[0].y + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].x < pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, -90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, -90, 0)";
                }
                if(pointCubePos[0].x > pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 90, 0)";
                }
            }
            if(pointCubePos[0].x == pointCubePos[1].x) { //same x
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.x > pointCubePos[0].x - 0.1f) {
                        if(cube.transform.position.x < pointCubePos[0].x + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                // Example: slots at y 1.1 and then y -1.1 fail this test and take the next branch,
                // a turn of -90 degrees about X.
                if(pointCubePos[0].y < pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(90, 0, 0)";
                }
                if(pointCubePos[0].y > pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(-90, 0, 0)";
                }
            }
            StartCoroutine(zeroBack(rotateRecover));
        }

        // Green uses the same layer choice as blue, with the opposite sign for each drag
        // direction.
        if(pointFace[0] == "greenFace" && pointFace[1] == "greenFace") {
            if(pointCubePos[0].y == pointCubePos[1].y) { //same y   //front + back
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.y > pointCubePos[0].y - 0.1f) {
                        if(cube.transform.position.y < pointCubePos[0].y + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].z < pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 90, 0)";
                }
                if(pointCubePos[0].z > pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, -90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, -90, 0)";
                }
            }
            if(pointCubePos[0].z == pointCubePos[1].z) { //same z
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.z > pointCubePos[0].z - 0.1f) {
                        if(cube.transform.position.z < pointCubePos[0].z + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].y < pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, -90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, -90)";
                }
                if(pointCubePos[0].y > pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, 90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, 90)";
                }
            }
            StartCoroutine(zeroBack(rotateRecover));
        }

        // Orange uses the same layer choice as red, with the opposite sign for each drag
        // direction.
        if(pointFace[0] == "orangeFace" && pointFace[1] == "orangeFace") {
            if(pointCubePos[0].y == pointCubePos[1].y) { //same y   //right + left
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.y > pointCubePos[0].y - 0.1f) {
                        if(cube.transform.position.y < pointCubePos[0].y + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].x < pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 90, 0)";
                }
                if(pointCubePos[0].x > pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, -90, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, -90, 0)";
                }
            }
            if(pointCubePos[0].x == pointCubePos[1].x) { //same x
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.x > pointCubePos[0].x - 0.1f) {
                        if(cube.transform.position.x < pointCubePos[0].x + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].y < pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(-90, 0, 0)";
                }
                if(pointCubePos[0].y > pointCubePos[1].y) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(90, 0, 0)";
                }
            }
            StartCoroutine(zeroBack(rotateRecover));
        }

        // White pair: a shared x turns the layer at that x about X, with the direction taken from
        // the z order; a shared z turns the layer about Z, with the direction taken from the x
        // order.
        if(pointFace[0] == "whiteFace" && pointFace[1] == "whiteFace") {
            if(pointCubePos[0].x == pointCubePos[1].x) { //same x   //up + down
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.x > pointCubePos[0].x - 0.1f) {
                        if(cube.transform.position.x < pointCubePos[0].x + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].z < pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(90, 0, 0)";
                }
                if(pointCubePos[0].z > pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(-90, 0, 0)";
                }
            }
            if(pointCubePos[0].z == pointCubePos[1].z) { //same z
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.z > pointCubePos[0].z - 0.1f) {
                        if(cube.transform.position.z < pointCubePos[0].z + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].x < pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, -90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, -90)";
                }
                if(pointCubePos[0].x > pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, 90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, 90)";
                }
            }
            StartCoroutine(zeroBack(rotateRecover));
        }
        // Yellow uses the same layer choice as white, with the opposite sign for each drag
        // direction.
        if(pointFace[0] == "yellowFace" && pointFace[1] == "yellowFace") {
            if(pointCubePos[0].x == pointCubePos[1].x) {     //same x//up  + down
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.x > pointCubePos[0].x - 0.1f) {
                        if(cube.transform.position.x < pointCubePos[0].x + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].z < pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(-90, 0, 0)";
                }
                if(pointCubePos[0].z > pointCubePos[1].z) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(90, 0, 0), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(90, 0, 0)";
                }
            }
            if(pointCubePos[0].z == pointCubePos[1].z) { //same z
                phaseRotationAct = true;
                foreach(GameObject cube in cubeArray) {
                    if(cube.transform.position.z > pointCubePos[0].z - 0.1f) {
                        if(cube.transform.position.z < pointCubePos[0].z + 0.1f) {
                            cube.transform.SetParent(rotateBox.transform);
                        }
                    }
                }
                if(pointCubePos[0].x < pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, 90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, 90)";
                }
                if(pointCubePos[0].x > pointCubePos[1].x) {
                    rotateBox.transform.localRotation = Quaternion.Slerp(rotateBox.transform.localRotation, Quaternion.Euler(0, 0, -90), Time.deltaTime * rotateTime);
                    rotateCubeStas = "(0, 0, -90)";
                }
            }
            StartCoroutine(zeroBack(rotateRecover));
        }
        // A drag that never formed a turn is dropped on release. A matching pair with no shared
        // axis still starts zeroBack without turning anything, and that call clears the selection
        // after the wait.
        if(Input.GetMouseButtonUp(0) && phaseRotationAct == false) {
            pointCubePos[0] = Vector3.zero;
            pointCubePos[1] = Vector3.zero;
            pointFace[0] = string.Empty;
            pointFace[1] = string.Empty;
        }
    }

    /// <summary>
    /// Ends a layer turn after waitTime seconds (0.45 by default): snaps the box to its exact
    /// target, detaches every piece at its new place, resets the box to identity for the next turn,
    /// and clears the selection. A call while another one waits ends at once.
    /// </summary>
    IEnumerator zeroBack(float waitTime) {
        // The flag is set before the first yield, so calls started later in the same frame also
        // stop here.
        if(zeroBackAct) {
            yield break;
        }
        zeroBackAct = true;
        // While this waits, cubePoint keeps easing the box toward the target.
        yield return new WaitForSeconds(waitTime);

        // The snap comes before the detach, so every piece is released at an exact quarter turn
        // rather than at the Slerp's last in-between angle.
        rotateCubeDebug();
        // Setting parent to null keeps the world pose, so the pieces stay where the turn left
        // them; this has to come before the box is reset, or the reset would turn them back.
        foreach(GameObject cube in cubeArray) {
            cube.transform.parent = null;
        }
        rotateCubeStas = string.Empty;
        rotateBox.transform.localRotation = Quaternion.Euler(0, 0, 0);
        pointCubePos[0] = Vector3.zero;
        pointCubePos[1] = Vector3.zero;
        pointFace[0] = string.Empty;
        pointFace[1] = string.Empty;
        // With phaseRotationAct false again, a later mouse release is free to clear the slots.
        phaseRotationAct = false;
        zeroBackAct = false;
    }

    /// <summary>
    /// Maps the stored label to the same Euler target the Slerp used; an empty or unmatched label
    /// leaves the box as it is, as after a drag with no shared axis.
    /// </summary>
    void rotateCubeDebug() {
        if(rotateCubeStas == "(0, 0, 90)") {
            rotateBox.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        if(rotateCubeStas == "(0, 0, -90)") {
            rotateBox.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        if(rotateCubeStas == "(0, 90, 0)") {
            rotateBox.transform.localRotation = Quaternion.Euler(0, 90, 0);
        }
        if(rotateCubeStas == "(0, -90, 0)") {
            rotateBox.transform.localRotation = Quaternion.Euler(0, -90, 0);
        }
        if(rotateCubeStas == "(90, 0, 0)") {
            rotateBox.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
        if(rotateCubeStas == "(-90, 0, 0)") {
            rotateBox.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }
    }
    /// <summary>
    /// Floors the value, so 3.7 gives 3 and -0.5 gives -1; the next arrangeCubes call rebuilds if
    /// this differs from oldRowNumber.
    /// </summary>
    public void rowNumberChange(float numberChange) {
        rowNumber = Mathf.FloorToInt(numberChange);
    }
    /// <summary>
    /// Rebuilds only when rowNumber changed since the last build, creating one visible basicCube
    /// and one touchCube for every outer position of a rowNumber-sized grid. Older pieces are
    /// destroyed and dropped from the lists.
    /// </summary>
    void arrangeCubes() {
        if(rowNumber != oldRowNumber) {
            // The count restarts so it indexes the entries of the lists emptied just below.
            cubeNumber = 0;
            destroyCubes();
            cubeArray.Clear();
            cubeTouchArray.Clear();
            oldRowNumber = rowNumber;
            // Runs z outermost, then y, then x; a rowNumber of zero or less runs no loop and
            // leaves no pieces.
            for (int z=0; z <= rowNumber-1; z++) {
                for (int y=0; y <= rowNumber-1; y++) {
                    for (int x=0; x <= rowNumber-1; x++) {
                        // Keeps slots with at least one index on a boundary: n³ − (n−2)³ slots,
                        // which is 26 for n = 3, 8 for n = 2 and 1 for n = 1.
                        if(z == 0||y == 0||x == 0||z == rowNumber-1||y == rowNumber-1||x == rowNumber-1) {
                            //basicCube
                            GameObject basicCube = Instantiate(Resources.Load("basicCube", typeof(GameObject))) as GameObject;
                            cubeArray.Add(basicCube);
                            // Centres the grid on the origin: for n = 3, indexes 0, 1 and 2 give
                            // 1.1, 0 and -1.1, and for n = 2 they give 0.55 and -0.55, so index 0
                            // lies on the positive side.
                            cubeArray[cubeNumber].transform.localPosition = new Vector3((rowNumber/2f-x-0.5f)*cubeGap, (rowNumber/2f-y-0.5f)*cubeGap, (rowNumber/2f-z-0.5f)*cubeGap);
                            // This tag differs from touchCube, so cubePoint's tag test ignores the
                            // piece; its rotation stays as the prefab set it.
                            cubeArray[cubeNumber].tag = "basicCube";
                            //touchCube
                            GameObject touchCube = Instantiate(Resources.Load("touchCube", typeof(GameObject))) as GameObject;
                            cubeTouchArray.Add(touchCube);
                            // Placed in the same slot as the visible piece; the two start
                            // together, but only the visible one turns.
                            cubeTouchArray[cubeNumber].transform.localPosition = new Vector3((rowNumber/2f-x-0.5f)*cubeGap, (rowNumber/2f-y-0.5f)*cubeGap, (rowNumber/2f-z-0.5f)*cubeGap);
                            // After the increment below, cubeNumber equals the list count, so it
                            // indexes the next Add.
                            cubeTouchArray[cubeNumber].tag = "touchCube";
                            //addNumber
                            cubeNumber++;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The old pieces, basic and touch, leave the scene at the end of the frame.
    /// </summary>
    void destroyCubes() {
        // Destroyed entries stay in the lists, so both callers clear the lists right after this.
        foreach(GameObject cube in cubeArray) {
            Destroy(cube);
        }
        foreach(GameObject cube in cubeTouchArray) {
            Destroy(cube);
        }
    }
    /// <summary>
    /// Writes each visible piece under keys numbered from 1 in cubeArray order, with world position
    /// and eulerAngles as text, then the camera settings and rowNumber. Keys left by a larger
    /// earlier save stay, but Load reads only as many as the saved rowNumber needs.
    /// </summary>
    public void Save() {
        int cubeSaveNumber = 0;
        foreach(GameObject cube in cubeArray) {
            cubeSaveNumber++;
            Vector3 cubeRotation;
            // eulerAngles is the world rotation, which Load applies back to a piece with no
            // parent.
            cubeRotation = cube.transform.eulerAngles;
            // ToString here and float.Parse in Load both follow the current culture.
            PlayerPrefs.SetString("cube_position.x" + cubeSaveNumber, cube.transform.position.x.ToString());
            PlayerPrefs.SetString("cube_position.y" + cubeSaveNumber, cube.transform.position.y.ToString());
            PlayerPrefs.SetString("cube_position.z" + cubeSaveNumber, cube.transform.position.z.ToString());
            PlayerPrefs.SetString("cube_rotation.x" + cubeSaveNumber, cubeRotation.x.ToString());
            PlayerPrefs.SetString("cube_rotation.y" + cubeSaveNumber, cubeRotation.y.ToString());
            PlayerPrefs.SetString("cube_rotation.z" + cubeSaveNumber, cubeRotation.z.ToString());
        }
        PlayerPrefs.SetString("cameraSpeed", cameraScript.speed.ToString());
        // Load checks this key to decide whether saved data exists at all.
        PlayerPrefs.SetString("rowNumber", rowNumber.ToString());
        PlayerPrefs.SetString("horizonAngle", cameraScript.horizonAngle.ToString());
        PlayerPrefs.SetString("verticalAngle", cameraScript.verticalAngle.ToString());
        PlayerPrefs.SetString("distance", cameraScript.distance.ToString());
    }
    /// <summary>
    /// Restores a save when the rowNumber key exists; GetString returns an empty string for a
    /// missing key, so without a save nothing here changes.
    /// </summary>
    public void Load() { //instantiate cubes, position.
        if(PlayerPrefs.GetString("rowNumber") != string.Empty) {
            if(loadChange)
                loadChange = false;
            else
                loadChange = true;

            destroyCubes();
            cubeArray.Clear();
            cubeTouchArray.Clear();
            //Camera and cube state load
            cameraScript.speed = float.Parse(PlayerPrefs.GetString("cameraSpeed"));
            cameraScript.horizonAngle = float.Parse(PlayerPrefs.GetString("horizonAngle"));
            cameraScript.verticalAngle = float.Parse(PlayerPrefs.GetString("verticalAngle"));
            cameraScript.distance = float.Parse(PlayerPrefs.GetString("distance"));
            rowNumber = int.Parse(PlayerPrefs.GetString("rowNumber"));
            cubeNumber = 0;
            // Setting oldRowNumber here stops the next arrangeCubes call from building a solved
            // grid over the loaded layout.
            oldRowNumber = rowNumber;
            // Touch targets return to the solved grid because they never move; this pass also
            // counts the slots, so the next loop knows how many saved pieces to read.
            for (int z=0; z <= rowNumber-1; z++) {
                for (int y=0; y <= rowNumber-1; y++) {
                    for (int x=0; x <= rowNumber-1; x++) {
                        if(z == 0||y == 0||x == 0||z == rowNumber-1||y == rowNumber-1||x == rowNumber-1) {
                            //touchCube
                            GameObject touchCube = Instantiate(Resources.Load("touchCube", typeof(GameObject))) as GameObject;
                            cubeTouchArray.Add(touchCube);
                            cubeTouchArray[cubeNumber].transform.localPosition = new Vector3((rowNumber/2f-x-0.5f)*cubeGap, (rowNumber/2f-y-0.5f)*cubeGap, (rowNumber/2f-z-0.5f)*cubeGap);
                            cubeTouchArray[cubeNumber].tag = "touchCube";
                            //addNumber
                            cubeNumber++;
                        }
                    }
                }
            }
            // Key k+1 holds the piece saved at index k; each piece is placed from its saved pose
            // alone, so it lands wherever the last turns left it.
            for (int cubeIndex = 0; cubeIndex <= cubeNumber-1; cubeIndex++) {
                //basicCube
                GameObject basicCube = Instantiate(Resources.Load("basicCube", typeof(GameObject))) as GameObject;
                cubeArray.Add(basicCube);
                // New pieces have no parent, so the saved world position applies directly as
                // localPosition.
                cubeArray[cubeIndex].transform.localPosition = new Vector3(float.Parse(PlayerPrefs.GetString("cube_position.x" + (cubeIndex + 1))), float.Parse(PlayerPrefs.GetString("cube_position.y" + (cubeIndex + 1))), float.Parse(PlayerPrefs.GetString("cube_position.z" + (cubeIndex + 1))));
                cubeArray[cubeIndex].transform.rotation = Quaternion.Euler(float.Parse(PlayerPrefs.GetString("cube_rotation.x" + (cubeIndex + 1))), float.Parse(PlayerPrefs.GetString("cube_rotation.y" + (cubeIndex + 1))), float.Parse(PlayerPrefs.GetString("cube_rotation.z" + (cubeIndex + 1))));
            }
        }
    }
}
/// <summary>
/// A plain class rather than a MonoBehaviour, so Unity calls neither Start nor Update on it, and
/// its constructor does nothing.
/// </summary>
public class nonmonoTest {
    void Start () {

    }
    void Update () {

    }
    public nonmonoTest() {

    }
}
