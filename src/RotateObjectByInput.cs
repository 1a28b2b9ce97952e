/*
 * Turns the target around its own up axis by horizontal mouse movement while the left button is
 * held; RotateObject must be called each frame by other code.
 */
using UnityEngine;

public class RotateObjectByInput : MonoBehaviour {
	public Transform target;
	public float speed = 1;

	Vector3 firstMousePosition;
	

	public void RotateObject () {
		if (Input.GetMouseButton (0)) {
			var rotation = -Input.GetAxis ("Mouse X");
		    target.transform.rotation *= Quaternion.AngleAxis (rotation * speed, Vector3.up);
		}
	}
}
