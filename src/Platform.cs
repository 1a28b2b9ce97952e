/*
 * An endless-runner platform that recycles itself: once the player has passed it and it is off
 * screen, it jumps beyond the rightmost platform with a new random width. All platforms share a
 * static list, which is used to find that rightmost one. An optional ObjectSpawner is cleared on
 * every rearrange and can place an object in a wide gap.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
    public float rearrangeOffsetX = 10f;

    private Vector2 minMaxExtends = new Vector2(2, 5);
    private Vector2 minMaxPositionX = new Vector2(1, 8);

    private Renderer visualRenderer;
    private Vector3 initPosition;
    private Player player;
    private Subgame mySubgame;
    private ObjectSpawner objectSpawner;

    /// <summary>
    /// Static, so it is shared by every Platform; a destroyed one takes itself out.
    /// </summary>
    private static List<Platform> platforms = new List<Platform>();
    /// <summary>
    /// Linear scan for the greatest x; it needs at least one registered platform.
    /// </summary>
    private Platform rightPlatform {
        get {
            Platform right = platforms[0];
            for (int i = 1; i < platforms.Count; i++) {
                if (platforms[i].transform.position.x > right.transform.position.x) {
                    right = platforms[i];
                }
            }
            return right;
        }
    }

    private void Awake() {
        initPosition = transform.position;
        // objectSpawner is still null at this point, so this first call only sets a random width.
        Rearrange(true);
        player = FindObjectOfType<Player>();
        visualRenderer = GetComponentInChildren<Renderer>();
        objectSpawner = GetComponent<ObjectSpawner>();
        platforms.Add(this);
    }

    private void OnDestroy() {
        platforms.Remove(this);
    }

    private void Update() {
        // Both conditions must hold: the platform is behind the player and is no longer drawn by
        // any camera.
        if (player.transform.position.x > transform.position.x && !visualRenderer.isVisible) {
            Rearrange(false);
        }
    }

    public void Rearrange(bool scaleOnly) {
        if (objectSpawner != null) {
            objectSpawner.Reset();
        }

        transform.localScale = new Vector3(Random.Range(minMaxExtends.x, minMaxExtends.y), transform.localScale.y, transform.localScale.z);
        
        if (!scaleOnly) {
            //Calculate new position
            Platform right = rightPlatform;
            // The new centre is the right neighbour's centre plus both half-widths plus a gap of 1
            // to 8 units.
            float posX = right.transform.position.x + right.GetComponent<Collider>().bounds.extents.x + GetComponent<Collider>().bounds.extents.x + Random.Range(minMaxPositionX.x, minMaxPositionX.y);
            transform.position = new Vector3(posX, transform.position.y, transform.position.z);

            //Spawn object in gap
            float gapSize = (transform.position.x - right.transform.position.x) - (right.GetComponent<Collider>().bounds.extents.x + GetComponent<Collider>().bounds.extents.x);

            // gapSize recovers that random gap, and only gaps over 4 get an object; for example,
            // 5.5 does and 3 does not.
            if (gapSize > 4) {
                // The offset runs back from this platform's centre to the middle of the gap, at a
                // random height between -6.5 and -4.5. The y rotation is -45 to 44 degrees, turned
                // by a further 180 half the time.
                Vector3 pos = new Vector3(-(gapSize * 0.5f + GetComponent<Collider>().bounds.extents.x), Random.Range(-4.5f, -6.5f), 0);
                Vector3 rot = new Vector3(0, Random.Range(-45, 45) + Random.Range(0, 2) * 180, 0);

                if (objectSpawner != null) {
                    objectSpawner.SpawnObject(pos, rot);
                }
            }
        }
    }

    /// <summary>
    /// Returns to the Awake position and rolls a new width without moving next to other platforms.
    /// </summary>
    public void Reset() {
        transform.position = initPosition;
        objectSpawner.Reset();
        Rearrange(true);
    }
}
