/*
 * Each time its timer runs out, spawns meteor-like objects inside this object's collider bounds.
 * Once the score reaches minScoreForPatterns and a patternChance roll passes, it spawns a weighted
 * pattern, one object per listed offset. Otherwise it spawns one object at a random point. Prefabs
 * are picked by percentage chance, and every spawned object is tracked so Reset can destroy them
 * all.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeteorSpawner : MonoBehaviour 
{
	[System.Serializable]
	public class SpawnPattern
	{
		[Range(0, 100)]
		public int weight;
		public float time;
		public List<Vector2> spawnPositions;
	}

	[System.Serializable]
	public class SpawnProperties
	{
		public GameObject prefab;		

		[Range(0, 100)]
		public int chance;

		/// <summary>
		/// Scale is rolled between x and y and multiplies the prefab's own scale.
		/// </summary>
		public Vector2 scaleRange = new Vector2(1,1);
	}

	public float spawnTime = 5;

	public int minScoreForPatterns = 10;

	[Range(0,100)]
	public int patternChance;

	public List<SpawnPattern> spawnPatterns = new List<SpawnPattern>();

	public SpawnProperties[] spawnPrefabs;


	List<GameObject> spawnedObjects = new List<GameObject>();

	Collider myCollider;
	float timer;
	AstronautSubgame mySubgame;

	int patternWeight;


	void Start()
	{
		myCollider = GetComponent<Collider>();
		mySubgame = FindObjectOfType<AstronautSubgame>();

		// Total pattern weight is summed once here, so weights changed later are not reflected in
		// GetPattern.
		patternWeight = 0;
		foreach(SpawnPattern pattern in spawnPatterns)
		{
			patternWeight += pattern.weight;
		}
	}
		
	void Update() 
	{
		timer -= Time.deltaTime;

		if(timer < 0)
		{
			//if hit pattern chance -> pattern spawn
			if(mySubgame.score >= minScoreForPatterns && Random.Range(0, 100) < patternChance)
			{
				//get pattern
				var pattern = spawnPatterns[GetPattern()];
				//spawn all pattern elements
				foreach(var spawnPosition in pattern.spawnPositions)
				{
					var nextObject = SelectNextObject();
					var spawnPos = GetRelativeSpawnPosition(spawnPosition.x, spawnPosition.y);
					SpawnObject(nextObject, spawnPos);
				}

				// A pattern time of zero or less falls back to spawnTime.
				timer = pattern.time > 0 ? pattern.time : spawnTime;
			}
			else
			{
				//random single spawn
				int nextObjectIndex = SelectNextObject();
				Vector3 spawnPosition = GetRandomSpawnPosition();
				SpawnObject(nextObjectIndex, spawnPosition);

				timer = spawnTime;
			}
		}
	}

	int GetPattern()
	{
		// Weighted pick: with weights 10 and 30 the total is 40. A roll of 25 fails the first
		// weight, drops to 15 and is below 30, giving index 1.
		var randomPointInWeight = Random.Range(0, patternWeight);

		for(int k = 0; k < spawnPatterns.Count;k++)
		{
			if(randomPointInWeight < spawnPatterns[k].weight)
			{
				return k;
			}

			randomPointInWeight -= spawnPatterns[k].weight;
		}

		return 0;
	}

	void SpawnObject(int nextObjectIndex, Vector3 spawnPosition)
	{
		Quaternion spawnAngle = Random.rotation;
		var spawnedObject = (GameObject) Instantiate(spawnPrefabs[nextObjectIndex].prefab, spawnPosition, spawnAngle);
		float randomScale = Random.Range(spawnPrefabs[nextObjectIndex].scaleRange.x, spawnPrefabs[nextObjectIndex].scaleRange.y);
		spawnedObject.transform.localScale *= randomScale;
		spawnedObject.transform.parent = transform;
		spawnedObjects.Add(spawnedObject);
	}
		
	/// <summary>
	/// Chances are read as percentages of 100. With chances 20 and 50, a roll of 80 becomes 60,
	/// then 10, and falls through to prefab 0, so any unassigned share goes to the first prefab.
	/// </summary>
	int SelectNextObject()
	{
		var randomPointInWeight = Random.Range(0, 100);

		for(int k = 0; k < spawnPrefabs.Length;k++)
		{
			if(randomPointInWeight < spawnPrefabs[k].chance)
			{
				return k;
			}

			randomPointInWeight -= spawnPrefabs[k].chance;
		}

		return 0;
	}

	Vector3 GetRandomSpawnPosition()
	{
		return GetRelativeSpawnPosition(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
	}

	Vector3 GetRelativeSpawnPosition(float offsetX, float offsetY)
	{
		// Offsets of -1 to 1 map from the bounds' minimum edge to its maximum, with 0 at the
		// centre.
		float x = myCollider.bounds.center.x + offsetX * myCollider.bounds.extents.x;
		float y = myCollider.bounds.center.y + offsetY * myCollider.bounds.extents.y;

		return new Vector3(x, y, myCollider.bounds.center.z);
	}

	/// <summary>
	/// Destroys spawned objects and empties the list.
	/// </summary>
	public void Reset()
	{
		foreach(GameObject obj in spawnedObjects)
		{
			Destroy(obj);
		}
		spawnedObjects.Clear();
	}
}
