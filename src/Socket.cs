/*
 * Places a trophy model under this transform and shows as many of its level graphics as the trophy
 * level. Awake restores the level saved in the "TrophyLevel" preference. UpdateItem rebuilds the
 * model at the configured offset, rotation and scale, and UpdateTrophyByLevel then turns on the
 * graphics and saves the level.
 */
using UnityEngine;

public class Socket : MonoBehaviour {
	public Vector3 itemDefaultScale = Vector3.one;
	public Vector3 itemDefaultRotationOffset = Vector3.zero;
	public Vector3 itemDefaultOffset;
    public GameObject trophyPrefab;
	private Trophy trophy;
	private Quaternion itemRotation;
    private GameObject currentObject;

	void Awake () {
		itemRotation = Quaternion.Euler(itemDefaultRotationOffset);
		trophy = FindObjectOfType<Trophy>();

        UpdateItem(PlayerPrefs.GetInt("TrophyLevel"));
	}

	public void UpdateItem(int trophyLevel) {
		if (currentObject != null) {
			Destroy(currentObject.gameObject);
		}

        if(trophyPrefab != null) {
            currentObject = Instantiate<GameObject>(trophyPrefab);
            currentObject.transform.parent = transform;

            currentObject.transform.localPosition = Vector3.zero;
            currentObject.transform.localRotation = Quaternion.identity;
            currentObject.transform.localScale = itemDefaultScale;

            currentObject.transform.localPosition = itemDefaultOffset;
            currentObject.transform.localRotation = itemRotation;
        }

        UpdateTrophyByLevel(trophyLevel);
	}

	public void UpdateTrophyByLevel (int level = 0) {
		// When a Trophy exists and has two or more unlocked minigames, half that count, rounded
		// down, overrides the argument: 5 unlocked gives level 2. Levels below 1 change no
		// graphics but are still saved.
		if(trophy != null && trophy.unlockedMinigames / 2 != 0) {
			level = trophy.unlockedMinigames / 2;
		}

		if (level >= 1) {
            if (currentObject == null && trophyPrefab != null) {
                // UpdateItem calls back into this method once; by then currentObject exists, so
                // the calls do not loop.
                UpdateItem(level);
            }

            if (currentObject != null) {
                foreach (var go in currentObject.GetComponent<Crown>().trophyGFXLevels) {
                    go.SetActive(false);
                }

                // Enables the first level entries of the Crown's trophyGFXLevels, so level must
                // not exceed that array's length.
                for (var i = 0; i < level; i++) {
                    currentObject.GetComponent<Crown>().trophyGFXLevels[i].SetActive(true);
                }
            }
        }


		PlayerPrefs.SetInt("TrophyLevel", level);
	}
 }
