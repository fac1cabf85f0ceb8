/*
 * Orbits the camera around rubik: each frame the axes add speed degrees a second to the two angles
 * (speed 90, one second of right arrow: 90), and the camera sits distance back along its forward.
 */
using UnityEngine;
using System.Collections;

public class camera : MonoBehaviour {
    public float speed;
    public float horizonAngle;
    public float verticalAngle;
    public float distance;
    GameObject rubik;

    void Start() {
        rubik = GameObject.Find ("rubik");
    }

    void Update() {
        //arrow keys orbit the camera around rubik
        horizonAngle += Input.GetAxis("Horizontal") * speed * Time.deltaTime;
        verticalAngle += Input.GetAxis("Vertical") * speed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(verticalAngle, horizonAngle, 0);
        transform.position = rubik.transform.position - transform.forward * distance;
    }
}
