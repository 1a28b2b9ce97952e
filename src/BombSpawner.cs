/*
 * Spawns randomly chosen photobomb prefabs at the left or right screen edge, with the count rising
 * as the selfie subgame's score rises, and keeps every spawned instance in a shared list. Awake
 * caches both screen edges in world space at depth 2. SpawnPhotobombs then asks
 * RandomSpawnPosition for a slot for each bomb and skips any slot that comes back as Vector3.zero.
 * Each bomb gets a reference back to this spawner so it can remove itself from spawnedBombs when
 * clicked, and Reset destroys whatever is still listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombSpawner : MonoBehaviour {
    #region Public fields

    public Photobomb[] photobombs;
    [HideInInspector]
    public List<Photobomb> spawnedBombs = new List<Photobomb>();
    public Camera targetCamera;

    public int minSpawnCount = 4;
    public int maxSpawnCount = 10;

    #endregion

    #region Private fields

    private SelfieSubgame mySubgame;

    private Vector3 leftPosition;
    private Vector3 rightPosition;

    #endregion

    #region Public methods

    private void Awake() {
        mySubgame = FindObjectOfType<SelfieSubgame>();

        // These are the bottom-left and bottom-right viewport corners, 2 units in front of the
        // camera; only their x values are used later, to pin bombs just inside the screen edge.
        leftPosition = targetCamera.ViewportToWorldPoint(new Vector3(0,0,2));
        rightPosition = targetCamera.ViewportToWorldPoint(new Vector3(1, 0, 2));
    }

    public void SpawnPhotobombs() {
        //Select amount of photobombs to spawn
        int spawnCount = 0;

        // Integer Random.Range excludes its upper bound. With the defaults, a score of 20 to 49
        // gives 3 to 7 bombs and 50 or more gives 4 to 9; below 20 it is always 2.
        if (mySubgame.score < 20) {
            spawnCount = 2;
        } else if (mySubgame.score < 50) {
            spawnCount = Random.Range(minSpawnCount - 1, maxSpawnCount - 2);
        } else {
            spawnCount = Random.Range(minSpawnCount, maxSpawnCount);
        }

        //Spawn photobombs
        for (int i = 0; i < spawnCount; i++) {
            //Select photobomb
            int next = Random.Range(0, photobombs.Length);

            //Get position
            Vector3 viewportPosition = RandomSpawnPosition(photobombs[next]);

            // A zero vector means the slot was too close to an existing bomb, so this iteration
            // spawns nothing and the final count can fall below spawnCount.
            if (viewportPosition != Vector3.zero) {
                //Spawn photobomb
                Photobomb spawnedPhotobomb = Instantiate(photobombs[next], viewportPosition, Quaternion.Euler(Vector3.zero)) as Photobomb;
                // The loop index becomes the sorting order, so later bombs draw over earlier ones.
                spawnedPhotobomb.GetComponent<Renderer>().sortingOrder = i;

                //Scale in/out slightly
                float scale = Random.Range(0.8f, 1);
                spawnedPhotobomb.transform.localScale = new Vector3(spawnedPhotobomb.transform.localScale.x * scale, spawnedPhotobomb.transform.localScale.y * scale, spawnedPhotobomb.transform.localScale.z * scale);

                //Set values
                spawnedBombs.Add(spawnedPhotobomb);
                spawnedPhotobomb.spawner = this;
                spawnedPhotobomb.transform.parent = transform;
            }
        }
    }

    public void Reset() {
        foreach (Photobomb bomb in spawnedBombs) {
            Destroy(bomb.gameObject);
        }

        spawnedBombs.Clear();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// The side x is the integer 0 or 1, meaning the left or right viewport edge, and the height y
    /// lies between 0 and 0.75; flying bombs are instead fixed at -0.35, below the view. Any slot
    /// within 0.75 units of a listed bomb is rejected, and otherwise x is snapped to 0.15 inside
    /// the cached edge.
    /// </summary>
    private Vector3 RandomSpawnPosition(Photobomb bomb) {
        //Generate random side
        float x = Random.Range(0, 2);
        float y = Random.Range(0.0f, 0.75f);

        //Offset flying photobombs, so they spawn lower
        if (bomb is FlyingPhotobomb) {
            y = -0.35f;
        }

        //Get pos
        Vector3 viewportPosition = targetCamera.ViewportToWorldPoint(new Vector3(x,y, 2));

        //Skip if close to another photobomb
        foreach (Photobomb existing in spawnedBombs) {
            if (Vector3.Distance(viewportPosition, existing.transform.position) < 0.75f) {
                return Vector3.zero;
            }
        }

        //Correct positions
        if (viewportPosition.x < 0) {
            viewportPosition = new Vector3(leftPosition.x + 0.15f, viewportPosition.y, viewportPosition.z);
        } else {
            viewportPosition = new Vector3(rightPosition.x - 0.15f, viewportPosition.y, viewportPosition.z);
        }

        return viewportPosition;
    }

    #endregion
}
