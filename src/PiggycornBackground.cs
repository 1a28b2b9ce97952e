/*
 * Scrolls the material's main texture vertically while the pig is launched. A base rate, scaled by
 * the pig's currentSpeed-to-speed ratio, always applies. At or above launch height, an extra
 * amount proportional to how upright the pig is gets added.
 */
using UnityEngine;

public class PiggycornBackground : MonoBehaviour {
    #region Public fields

    public float scrollSpeed;

    #endregion

    #region Private fields

    private Piggycorn player;
    private Renderer myRenderer;
    private float currentScrollspeed;
    private float newOffsetY;

    #endregion

    #region Public methods

    private void Awake() {
        player = FindObjectOfType<Piggycorn>();
        myRenderer = GetComponent<Renderer>();
        currentScrollspeed = scrollSpeed;
    }

    private void Update() {
        if (player.launched) {
            if (player.transform.position.y >= player.launchedPosition.y) {
                newOffsetY = myRenderer.material.GetTextureOffset("_MainTex").y + Mathf.Clamp01(player.transform.up.y) * scrollSpeed * Time.deltaTime + currentScrollspeed * Time.deltaTime;
            } else {
                newOffsetY = myRenderer.material.GetTextureOffset("_MainTex").y + currentScrollspeed * Time.deltaTime;
            }

            Vector2 newOffset = new Vector2(myRenderer.material.GetTextureOffset("_MainTex").x, newOffsetY);
            // Updated after this frame's offset has been built, so a speed change shows only from
            // the next frame.
            currentScrollspeed = scrollSpeed * (player.currentSpeed / player.speed);


            // Wraps the offset back into 0 to 1; for example, 1.03 becomes 0.03.
            if (newOffset.y >= 1) {
                newOffset.y--;
            }

            myRenderer.material.SetTextureOffset("_MainTex", newOffset);
        }
    }

    public void Reset() {
        currentScrollspeed = scrollSpeed;
        myRenderer.material.SetTextureOffset("_MainTex", new Vector2(myRenderer.material.GetTextureOffset("_MainTex").x, 0));
    }

    #endregion
}
