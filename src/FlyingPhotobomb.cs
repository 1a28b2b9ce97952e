/*
 * A photobomb that is thrown rather than bobbing: Start turns kinematics off, which stops the base
 * class's vertical movement, then launches and spins the bomb with physics.
 */
using UnityEngine;

public class FlyingPhotobomb : Photobomb {
    #region Public methods

    protected override void Start() {
        base.Start();

        if (myRigidbody == null) {
            myRigidbody = GetComponent<Rigidbody>();
        }

        myRigidbody.isKinematic = false;
        // The force points mostly upward, with a little forward and random sideways drift, and is
        // normalized so its size stays 400 whatever the random upward part.
        myRigidbody.AddForce(((Vector3.forward * 0.3f + Vector3.up * Random.Range(1.5f, 2.5f) + Vector3.right * Random.Range(-0.1f, 0.1f)).normalized) * 400);
        myRigidbody.AddTorque(75 * Vector3.one);
        mySubgame.audioController.Play2D("selfie-bombthrow", 1, Random.Range(0.85f, 1), false);
    }

    //Destroy on click
    protected override void OnMouseDown() {
        base.OnMouseDown();
    }

    #endregion
}
