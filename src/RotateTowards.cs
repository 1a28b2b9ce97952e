/*
 * Each frame, while allowRotate is set and a target exists, either snaps to face the target or
 * moves its forward vector toward the target's forward by at most speed per second.
 */
using UnityEngine;

public class RotateTowards : MonoBehaviour {
    public Transform target;
    public float speed;
    public bool allowRotate;
    public bool useLookAt;
	
	// Update is called once per frame
	void Update () {
        if (allowRotate && target != null) {
            if (useLookAt) {
                transform.LookAt(target);
            } else {
                Vector3 newRotation = Vector3.MoveTowards(transform.forward, target.transform.forward, Time.deltaTime * speed);
                transform.forward = newRotation;
            }
        }
	}
}
