/*
 * For each lane start, stacks treesPerLane copies of the tree prefab downward under that lane's
 * transform. Each copy goes directly below the previous one, spaced by its renderer height.
 */
using UnityEngine;

public class TreeController : MonoBehaviour 
{
	public Transform[] treeLaneStartPositions;
	public TreeScroller treePrefab;
	public int treesPerLane = 4;

	void Awake()
	{
		foreach(Transform startPos in treeLaneStartPositions)
		{
			float spawnPos = startPos.position.y;

			for(int j = 0; j < treesPerLane; j++)
			{
				Vector3 worldPos = new Vector3(startPos.position.x,spawnPos,startPos.position.z);
				var treeMesh = (GameObject)Instantiate(treePrefab.gameObject, worldPos, Quaternion.Euler(Vector3.zero));
				treeMesh.transform.parent = startPos;
				// With a start y of 0 and a tree height of 2, the trees land at 0, -2, -4 and -6.
				spawnPos -= treeMesh.GetComponent<Renderer>().bounds.size.y;
			}
		}
	}
}
