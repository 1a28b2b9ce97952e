/*
 * Spawns at most one copy of spawnObject at a time, either every time it is asked or with a
 * percentage chance. The copy is a sibling of this spawner, placed at its position plus an offset.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
	public GameObject spawnObject;
	public bool spawnRandom = true;
	[Range(0, 100)]
	public int chance = 50;

	private GameObject currentSpawnedObject;

	public void SpawnObject(Vector3 spawnOffset, Vector3 spawnRotation = default(Vector3)) {
		if (spawnRandom) {
			// Gives a value from 0 to 99, so a chance of 50 passes for 50 of the 100 values, 0
			// never passes and 100 always does.
			int randomInt = Random.Range(0, 100);
			
			if (randomInt < chance && currentSpawnedObject == null) {
				InstantiateObject(spawnOffset, spawnRotation);
			}
		} else {
			InstantiateObject(spawnOffset, spawnRotation);
		}
	}

	void InstantiateObject(Vector3 spawnOffset, Vector3 spawnRotation = default(Vector3)) {
		if (currentSpawnedObject == null) {
			currentSpawnedObject = Instantiate(spawnObject) as GameObject;
			currentSpawnedObject.transform.parent = transform.parent;
			
			Vector3 newPos = new Vector3(transform.position.x + spawnOffset.x, transform.position.y + spawnOffset.y, transform.position.z + spawnOffset.z);
			currentSpawnedObject.transform.position = newPos;
			currentSpawnedObject.transform.rotation = Quaternion.Euler(spawnRotation);
		}
	}

	public void Reset() {
		if (currentSpawnedObject != null) {
			Destroy(currentSpawnedObject.gameObject);
			// Cleared at once so that a spawn in the same frame is not blocked by the destroyed
			// object.
			currentSpawnedObject = null;
		}
	}
}
