/*
 * Keeps one enemy from this spawner alive at a time: whenever none exists, a random prefab appears
 * at a random point in this object's box collider, on the half away from the Knight.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {
	public GameObject[] enemyPrefabs;

	private Collider myCollider;
	private GameObject currentEnemy;
	private Knight player;

	// Use this for initialization
	void Start () {
		myCollider = GetComponent<BoxCollider>();
		player = FindObjectOfType<Knight>();
	}
	
	// Update is called once per frame
	void Update () {
		if (currentEnemy == null)
			Spawn();
	}

	void Spawn() {
		int randomEnemy = Random.Range(0, enemyPrefabs.Length);
		Vector3 position = GetRandomPosition();

		currentEnemy = Instantiate(enemyPrefabs[randomEnemy] , position, Quaternion.Euler(Vector3.zero)) as GameObject;
	}

	Vector3 GetRandomPosition() {
		float randomXPos, randomYPos;

		// The halves split at the collider centre on x: with bounds from -10 to 10 and the knight
		// at -3, the enemy lands between 0 and 10. The collider's z range gives the depth, and the
		// height is always 0.
		if (player.transform.position.x < myCollider.bounds.center.x) {
			randomXPos = Random.Range(myCollider.bounds.center.x, myCollider.bounds.max.x);
			randomYPos = Random.Range(myCollider.bounds.min.z, myCollider.bounds.max.z);
		} else {
			randomXPos = Random.Range(myCollider.bounds.min.x, myCollider.bounds.center.x);
			randomYPos = Random.Range(myCollider.bounds.min.z, myCollider.bounds.max.z);
		}

		Vector3 pos = new Vector3(randomXPos, 0, randomYPos);
		return pos;
	}

	/// <summary>
	/// Only destroys the enemy; Update then spawns a replacement once the destroyed reference reads
	/// as null.
	/// </summary>
	public void Reset() {
		if (currentEnemy != null) {
			Destroy(currentEnemy.gameObject);
		}
	}
}
