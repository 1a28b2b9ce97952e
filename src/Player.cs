/*
 * Base player that records its starting position and rotation in Awake; Reset restores them, and
 * subclasses can override it.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Awake() {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public virtual void Reset() {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
