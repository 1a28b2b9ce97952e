/*
 * Moves the object each second by moveDirection times speed, so the vector's length also scales
 * the speed.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour {
	public Vector3 moveDirection;
	public float speed;

	void Update() {
		transform.position += moveDirection * speed * Time.deltaTime;
	}
}
