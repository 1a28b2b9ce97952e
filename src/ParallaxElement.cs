/*
 * Moves a repeating background tile for parallax. It shifts left by scrollSpeed per second in
 * frames where the watched camera moved, and it can also drift by constantMovementSpeed. Once
 * off-screen and behind the camera, it jumps ahead. Without an assigned camera it uses the object
 * named "Menu Camera".
 */
using UnityEngine;

public class ParallaxElement : MonoBehaviour {
	public float scrollSpeed;
	public SpriteRenderer background;
	public float constantMovementSpeed;
	public bool constantMovement;
	public Transform targetCamera;
	public int backgroundCount = 1;

	private Renderer myRenderer;
	private Vector3 prevCameraPosition = Vector3.zero;

	void Start() {
		myRenderer = GetComponent<Renderer>();
		
		if (targetCamera == null)
		{
			targetCamera = GameObject.Find("Menu Camera").gameObject.transform;
		}
		
		if(targetCamera != null)
		{
			prevCameraPosition = targetCamera.transform.position;
		}
	}

	void Update () {
		// Parallax Movement
		if (targetCamera != null) {
			// Negative speeds make the tile travel right, so the wrap runs the other way.
			if(constantMovementSpeed < 0 || scrollSpeed < 0)
			{
				// Scroll left
				if (myRenderer.isVisible == false) {
					if(targetCamera.transform.position.x < transform.position.x) {
						// The jump is the sprite width times backgroundCount: with a width of 20
						// and 2 tiles the element moves 40 units, to the far end of the row.
						transform.position = new Vector3(transform.position.x - background.bounds.size.x * backgroundCount, transform.position.y, transform.position.z);
					}
				}
			}
			else if(myRenderer.isVisible == false) {
				if(targetCamera.transform.position.x > transform.position.x)	{
					transform.position = new Vector3(transform.position.x + background.bounds.size.x * backgroundCount, transform.position.y, transform.position.z);
				}
			}
			
			// Scroll to the left with external camera movement
			if(prevCameraPosition.x != targetCamera.transform.position.x) {
				transform.position = new Vector3(transform.position.x - scrollSpeed * Time.deltaTime, transform.position.y, transform.position.z);
			}
			
			// Stored every frame so that only frames with camera movement scroll the tile.
			prevCameraPosition = targetCamera.transform.position;
		}

		// Constant movement
		if(constantMovement)
			transform.position = new Vector3(transform.position.x - Time.deltaTime * constantMovementSpeed, transform.position.y, transform.position.z);
	}

}
