/*
 * Scenery that slides down at player.speed times moveSpeed per second while the launched pig is at
 * or above launch height, and deactivates itself once it is off screen. An inactive object gets no
 * more Update calls, so only Reset brings it back, by restoring the Awake position and
 * reactivating it.
 */
using UnityEngine;

public class PiggycornGround : MonoBehaviour {
    #region Public fields

    public float moveSpeed = 2;

    #endregion

    #region Private fields

    private Piggycorn player;
    private Renderer myRenderer;
    private Vector3 initPosition;

    private void Awake() {
        player = FindObjectOfType<Piggycorn>();
        myRenderer = GetComponent<Renderer>();
        initPosition = transform.position;
    }

    private void Update() {
        if (player.launched) {
            if (myRenderer.isVisible) {
                if (player.launched) {
                    if (player.transform.position.y >= player.launchedPosition.y) {
                        Vector3 newPosition = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * player.speed * moveSpeed, transform.position.z);
                        transform.position = newPosition;
                    }
                }
            } else {
                gameObject.SetActive(false);
            }
        }
    }

    public void Reset() {
        transform.position = initPosition;
        gameObject.SetActive(true);
    }

    #endregion
}
