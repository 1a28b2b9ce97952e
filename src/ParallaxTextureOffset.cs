/*
 * Scrolls a renderer's main texture sideways while a target moves, and applies the configured
 * sorting order at Start.
 */
using UnityEngine;

public class ParallaxTextureOffset : MonoBehaviour {
	public int sortingOrder;
	public Transform target;
	public float scrollSpeed = 0.05f;

	private Renderer myRenderer;

	private float lastCameraPosX;

	#region UnityFunctions
	void Start()
	{
        myRenderer = GetComponent<Renderer>();
        myRenderer.sortingOrder = sortingOrder;
	}

	void  Update()
	{
		if (target != null) {
			if (lastCameraPosX != target.transform.position.x) {
				// Runs only on frames where the target's x changed. At speed 0.05 and 60 frames
				// per second the offset grows about 0.00083 per frame, so one wrap back to 0 takes
				// 20 s of movement. The direction and distance moved do not change the rate.
				Vector2 offset = new Vector2(myRenderer.material.GetTextureOffset("_MainTex").x + Time.deltaTime * scrollSpeed, myRenderer.sharedMaterial.GetTextureOffset("_MainTex").y);

				myRenderer.sharedMaterial.SetTextureOffset("_MainTex", offset);

				if (myRenderer.material.GetTextureOffset("_MainTex").x >= 1.0f) {
					myRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, myRenderer.sharedMaterial.GetTextureOffset("_MainTex").y));
				}
				lastCameraPosX = target.transform.position.x;
			}
		}
	}
	#endregion
}
