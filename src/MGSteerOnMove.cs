/*
 * Each frame, turns the object's up axis toward its latest movement, rotating at most speed
 * degrees per second.
 */
using UnityEngine;

public class MGSteerOnMove : MonoBehaviour {
    public float speed = 10f;

    private Vector3 prevPos;
    private Vector3 dir;

    void Update() {
        // Skips the first frame, any frame after being exactly at the origin, and frames without
        // movement, where the direction would be zero.
        if (prevPos != default(Vector3) && prevPos != transform.position) {
            dir = transform.position - prevPos;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Vector3.forward, dir), Time.deltaTime * speed);
        }

        prevPos = transform.position;
    }
}
