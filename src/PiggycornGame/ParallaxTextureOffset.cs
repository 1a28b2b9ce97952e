/*
 * Scrolls this renderer's main texture sideways in step with the Piggycorn's speed and keeps the
 * vertical offset as it is.
 */
using UnityEngine;

namespace PiggycornGame
{
	public class ParallaxTextureOffset : MonoBehaviour {
		public float scrollSpeed = 0.05f;

		private Piggycorn piggycorn;
		private Renderer myRenderer;

		void Start() {
			myRenderer = GetComponent<Renderer>();
			piggycorn = FindObjectOfType<Piggycorn>();
		}

		void Update () {
			if (piggycorn != null)
			{
				// Each second the x offset grows by speed times scrollSpeed; at speed 10 and 0.05
				// that is half a texture width.
				Vector2 offset = new Vector2(myRenderer.material.GetTextureOffset("_MainTex").x + Time.deltaTime * piggycorn.speed * scrollSpeed, myRenderer.sharedMaterial.GetTextureOffset ("_MainTex").y);
				myRenderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			}
		}
	}
}
