/*
 * Spawns obstacles and bonuses inside this object's 2D collider bounds on a timer, but only while
 * allowSpawning is set, which Piggycorn toggles. Each time the timer runs out, the spawner places
 * either a weighted pattern of several items at fixed relative positions or a single item at a
 * random point. Patterns are used only once the score reaches minScoreForPatterns and the
 * patternChance roll passes. Every spawned object is parented to the spawner and listed so Reset
 * can destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiggycornSpawner : MonoBehaviour {
    #region Public fields

    public float spawnTime = 5;
    public int minScoreForPatterns;
    [Range(0, 100)]
    public int patternChance;
    public bool allowSpawning = true;

    public SpawnProperties[] spawnPrefabs;
    public List<SpawnPattern> spawnPatterns = new List<SpawnPattern>();

    #endregion

    #region Private fields

    private Collider2D myCollider;
    /// <summary>
    /// Starts at 0, so the first spawn happens on the first frame spawning is allowed.
    /// </summary>
    private float timer;
    private List<GameObject> spawnedObjects = new List<GameObject>();
    private int patternWeight;
    private PiggycornSubgame mySubgame;

    #endregion

    #region Methods

    private void Start() {
        myCollider = GetComponent<Collider2D>();
        mySubgame = FindObjectOfType<PiggycornSubgame>();

        //Set pattern weight
        patternWeight = 0;
        foreach (SpawnPattern pattern in spawnPatterns) {
            patternWeight += pattern.weight;
        }
    }

    private void Update() {
        if (allowSpawning) {
            timer -= Time.deltaTime;

            if (timer < 0) {
                //Spawn pattern if score over allowed score and chance was rolled
                if (mySubgame.score >= minScoreForPatterns && Random.Range(0, 100) < patternChance) {
                    SpawnPattern pattern = spawnPatterns[GetPattern()];

                    //Spawn items in pattern
                    foreach (Vector2 position in pattern.spawnPositions) {
                        int nextObject = SelectNextObject(pattern.patternPrefabs);
                        Vector3 spawnPosition = GetRelativeSpawnPosition(position.x, position.y);
                        SpawnObject(pattern.patternPrefabs, nextObject, spawnPosition);
                    }

                    // A pattern with a positive time sets its own delay; otherwise spawnTime is
                    // used.
                    timer = pattern.time > 0 ? pattern.time : spawnTime;
                } else {
                    //Select random item
                    int nextObject = SelectNextObject(spawnPrefabs);
                    Vector3 position = GetRandomSpawnPosition();
                    SpawnObject(spawnPrefabs, nextObject, position);
                    timer = spawnTime;
                }
            }
        }
    }

    private void SpawnObject(SpawnProperties[] prefabList, int nextObjectIndex, Vector3 spawnPosition, bool randomRotation = false) {
        //Set rotation to random value
        Quaternion rotation;
        if (prefabList[nextObjectIndex].randomRotation) {
            rotation = Random.rotation;
        } else {
            rotation = Quaternion.Euler(Vector3.zero);
        }

        //Spawn object
        GameObject newObject = Instantiate(prefabList[nextObjectIndex].prefab, spawnPosition, rotation) as GameObject;
        float scale = Random.Range(prefabList[nextObjectIndex].scaleRange.x, prefabList[nextObjectIndex].scaleRange.y);
        newObject.transform.localScale *= scale;
        newObject.transform.parent = transform;
        spawnedObjects.Add(newObject);

        #region Difficulity settings

        // Raises the pattern chance with the score, to 40 above 50 and to 60 above 100, but only
        // for spawners whose chance is nonzero; Reset leaves it raised.
        if (patternChance != 0) {
            if (mySubgame.score > 100) {
                patternChance = 60;
            } else if (mySubgame.score > 50) {
                patternChance = 40;
            }
        }

        #endregion
    }

    /// <summary>
    /// Walks the list, subtracting each chance from a roll of 0 to 99. For example, with chances
    /// 50, 30 and 20, a roll of 65 drops to 15 after the first entry, which is below 30, so index 1
    /// is chosen. If the chances add up to less than 100 and the roll lands past them, index 0 is
    /// returned.
    /// </summary>
    private int SelectNextObject(SpawnProperties[] list) {
        int randomized = Random.Range(0, 100);

        for (int i = 0; i < list.Length; i++) {
            if (randomized < list[i].chance) {
                return i;
            } else {
                randomized -= list[i].chance;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same cumulative pick as SelectNextObject, but over the summed pattern weights instead of
    /// 100.
    /// </summary>
    private int GetPattern() {
        int randomized = Random.Range(0, patternWeight);

        for (int i = 0; i < spawnPatterns.Count; i++) {
            if (randomized < spawnPatterns[i].weight) {
                return i;
            } else {
                randomized -= spawnPatterns[i].weight;
            }
        }

        return 0;
    }
    

    private Vector3 GetRandomSpawnPosition() {
        // Uniform point anywhere inside the collider's bounds, at the spawner's own z.
        float x = (myCollider.bounds.min.x + myCollider.bounds.size.x * Random.value);
        float y = (myCollider.bounds.min.y + myCollider.bounds.size.y * Random.value);
        return new Vector3(x, y, transform.position.z);
    }

    /// <summary>
    /// Offsets are measured in half-extents from the centre, so -1 and 1 reach the bounds edges.
    /// For example, centre x 2, extents x 3 and offsetX 0.5 give x 3.5.
    /// </summary>
    private Vector3 GetRelativeSpawnPosition(float offsetX, float offsetY) {
        float x = (myCollider.bounds.center.x + offsetX * myCollider.bounds.extents.x);
        float y = (myCollider.bounds.center.y + offsetY * myCollider.bounds.extents.y);
        return new Vector3(x, y, myCollider.bounds.center.z);
    }

    public void Reset() {
        foreach (GameObject spawnedObject in spawnedObjects) {
            Destroy(spawnedObject);
        }
        spawnedObjects.Clear();
    }


    #endregion

    #region Serializable classes

    /// <summary>
    /// SelectNextObject reads chance as a share out of 100; scaleRange x and y are the minimum and
    /// maximum uniform scale multipliers.
    /// </summary>
    [System.Serializable]
    public class SpawnProperties {
        public GameObject prefab;
        [Range(0, 100)]
        public int chance;
        public bool randomRotation = true;
        public Vector2 scaleRange = new Vector2(1, 1);
    }

    [System.Serializable]
    public class SpawnPattern {
        public string name;
        [Range(0, 100)]
        public int weight;
        public float time;
        public List<Vector2> spawnPositions;
        public SpawnProperties[] patternPrefabs;
    }

    #endregion
}
