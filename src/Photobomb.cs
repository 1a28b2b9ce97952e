/*
 * Base behaviour for a clickable bomb placed by BombSpawner, which must set spawner before the
 * first Update because movement reads its camera. Start turns the bomb to face the player and
 * decides at random whether it bobs. A click takes it out of the spawner's list, shakes the
 * camera, swaps the fuse sound for a close sound and destroys it.
 */
using UnityEngine;

public class Photobomb : MonoBehaviour {
    #region Public fields

    [HideInInspector]
    public BombSpawner spawner;

    public float moveSpeed = 2;
    private Vector2 moveRange = new Vector2(0, 0.75f);

    #endregion

    #region Protected fields

    protected Rigidbody myRigidbody;

    #endregion

    #region Private fields

    private Transform viewTarget;
    private bool moving;
    private CameraShake cameraShake;
    protected Subgame mySubgame;

    private int direction = 1;

    #endregion

    #region Public methods

    protected virtual void Start() {
        myRigidbody = GetComponent<Rigidbody>();
        cameraShake = FindObjectOfType<CameraShake>();
        mySubgame = FindObjectOfType<SelfieSubgame>();

        viewTarget = FindObjectOfType<Player>().transform;

        // One roll sets both flags: 1 gives a bobbing bomb that starts moving upward, 0 a still
        // one.
        int movingInt = Random.Range(0, 2);
        moving = movingInt == 1 ? true : false;
        direction = movingInt == 1 ? 1 : -1;

        transform.LookAt(new Vector3(viewTarget.position.x, viewTarget.position.y + 1.5f, viewTarget.position.z));
        mySubgame.audioController.Play2D("selfie-fuse", 0.5f, 1, false);
    }

    private void Update() {
        // Bobs only while kinematic, so a physics-driven FlyingPhotobomb skips this; direction
        // flips whenever the viewport y leaves the 0 to 0.75 band.
        if (myRigidbody.isKinematic && moving) {
            //Don't allow bomb to exit range
            Vector3 viewportPosition = spawner.targetCamera.WorldToViewportPoint(transform.position);

            if (viewportPosition.y > moveRange.y) {
                direction = -1;
            } else if (viewportPosition.y < moveRange.x) {
                direction = 1;
            }

            transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * moveSpeed * direction, transform.position.z);

            Vector3 target = spawner.targetCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 8)) - transform.position;
            target.Normalize();

            // Atan2 measures the angle from the x axis, and subtracting 90 degrees turns the
            // bomb's local up, not its right, toward the screen-centre point 8 units deep.
            float rotation = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, rotation - 90);
        }
    }

    //Destroy on click
    protected virtual void OnMouseDown() {
        // Removing itself from the list first keeps BombSpawner.Reset from later calling Destroy
        // on it.
        spawner.spawnedBombs.Remove(this);

        if (cameraShake != null) {
            cameraShake.Shake(0.1f, 0.1f);
        }

        mySubgame.audioController.StopSound("selfie-fuse");
        mySubgame.audioController.Play2D("menu-close", 1, Random.Range(0.9f, 1), false);
        Destroy(gameObject);
    }

    #endregion
}
