using UnityEngine;
using System.Collections;

public class colliderInnerBar : MonoBehaviour {
    public string currentFace;
    Camera mainCamera;
    RaycastHit hit;

    void Start() {
        mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
    }

    void FixedUpdate() {
        // Aims the bar from the centre at the pointed point; the face plate it then enters is the face
        // under the pointer. Off the cube the bar stays, and so does currentFace.
        if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit)) {
            transform.LookAt(hit.point);
        }
    }

    void OnTriggerEnter(Collider other) {
        currentFace = other.gameObject.name;
    }
}
