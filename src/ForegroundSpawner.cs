/*
 * Fills the screen edges with objectCount random foreground prefabs, then keeps that count.
 * Whenever its children drop below objectCount, it spawns a new piece above the screen. Each piece
 * sits at the left or right edge, is flipped on the left, and gets this spawner's scrollSpeed.
 */
using UnityEngine;

public class ForegroundSpawner : MonoBehaviour 
{
	public Camera targetCamera;
	public GameObject[] foregroundElements;
	public int objectCount = 3;
	public float scrollSpeed = 1.0f;

	void Awake() 
	{
		for(int k = 0; k < objectCount; k++){
			SpawnForegroundElement(false);
		}
	}

	void SpawnForegroundElement(bool outsideOfScreen){
		int undex = Random.Range (0, foregroundElements.Length);

		//corner specification
		float cornerLocation = Mathf.Round(Random.Range (0f, 1f));

		//location from the bottom
		float verticalLocation;
		if(outsideOfScreen){
			verticalLocation = Random.Range (1.25f, 2.5f); //starts higher
		}else{
			verticalLocation = Random.Range (0, 1.0f);
		}

		// A viewport z of 20 puts the piece 20 units in front of the camera.
		Vector3 vantageSpot = targetCamera.ViewportToWorldPoint( new Vector3( cornerLocation, verticalLocation, 20));
		var wood = (GameObject) Instantiate(foregroundElements[undex].gameObject, vantageSpot, Quaternion.Euler(Vector3.zero));
		wood.transform.parent = transform;
		if(cornerLocation < 1){
			wood.GetComponent<SpriteRenderer>().flipX = true;
		}
		wood.GetComponent<ForegroundScroller>().scrollSpeed = scrollSpeed;
	}

	void Update() 
	{
		if(transform.childCount < objectCount){
			SpawnForegroundElement(true);
		}
	}
}
