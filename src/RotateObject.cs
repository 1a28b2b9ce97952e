/*
 * Spins the object continuously around rotateVector at speed degrees per second, in world or local
 * space, reversed when inverse is set.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    public bool inverse;
    public float speed = 1f;
    public bool allowRotate = true;
    public bool rotateInWorldSpace = true;
    public Vector3 rotateVector = Vector3.up;

	// Update is called once per frame
	void Update () {
        if (allowRotate) {
            // Multiplying by Time.deltaTime makes the rate per second rather than per frame.
            float currentSpeed = inverse ? -speed : speed;

            if (rotateInWorldSpace) {
                transform.Rotate(rotateVector * Time.deltaTime * currentSpeed, Space.World);
            } else {
                transform.Rotate(rotateVector * Time.deltaTime * currentSpeed, Space.Self);
            }
        }
	}
}
