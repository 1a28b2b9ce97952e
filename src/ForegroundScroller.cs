/*
 * While the beaver charges, moves this foreground piece down at scrollSpeed. Once it is off screen
 * and below the beaver it destroys itself, which lets the spawner replace it.
 */
using UnityEngine;

public class ForegroundScroller : MonoBehaviour
{
	[HideInInspector] public float scrollSpeed;
	Beaver beaver;
	Renderer myRenderer;

	void Awake() 
	{
		beaver = FindObjectOfType<Beaver>();
		myRenderer = GetComponent<Renderer>();
	}

	void Update() 
	{
		if(beaver.charge){
			transform.position = new Vector3(transform.position.x, transform.position.y - (Time.deltaTime * scrollSpeed), transform.position.z);
		}

		if(!myRenderer.isVisible)
		{
			if(transform.position.y < beaver.transform.position.y)
			{
				Destroy (gameObject);
			}
		}
	}
}
