/*
 * Moves a spawned item down the screen as the pig climbs, and destroys it once it is out of view
 * below the pig.
 */
using UnityEngine;

public class PiggycornScroller : MonoBehaviour {
    #region Public fields

    public float scrollSpeed;

    #endregion

    #region Private fields

    private Piggycorn player;
    private Renderer myRenderer;
    private float currentScrollSpeed;

    #endregion

    #region Methods

    private void Awake() {
        player = FindObjectOfType<Piggycorn>();
        myRenderer = GetComponentInChildren<Renderer>();
        currentScrollSpeed = scrollSpeed;
    }

    private void Update() {
        if (player.transform.position.y >= player.launchedPosition.y) {
            // Clamp01 of up.y stops items when the pig faces sideways or down, and moves them
            // fastest when it points straight up.
            Vector3 newPosition = new Vector3(transform.position.x, transform.position.y - Mathf.Clamp01(player.transform.up.y) * currentScrollSpeed * Time.deltaTime, transform.position.z);
            transform.position = newPosition;
            currentScrollSpeed = scrollSpeed * (player.currentSpeed / player.speed); ;
        }

        //Destroy if off screen
        if (!myRenderer.isVisible) {
            // The height check keeps alive items that are off screen above the pig and not yet
            // reached.
            if (player.transform.position.y > transform.position.y) {
                Destroy(gameObject);
            }
        }
    }

    #endregion
}
