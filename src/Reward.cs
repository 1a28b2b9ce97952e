/*
 * Shows a reward popup with the current score, plays its animation and sound, and passes a preset
 * score to the Subgame. It hides itself in Awake, and each later enable starts the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reward : MonoBehaviour {
	private Subgame subgame;
	private Animator myAnimator;
	private CameraShake cameraShake;

	public Text scoreOuput;

	[HideInInspector]
	public int scoreToSet;

	private bool rewardPending;

	void Awake () {
		subgame = FindObjectOfType<Subgame>();
		myAnimator = GetComponent<Animator>();
		cameraShake = FindObjectOfType<CameraShake>();

		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The first enable shows the score and fires after 0.1 s. An enable while that is still
	/// pending fires at once instead.
	/// </summary>
	private void OnEnable () {
        if (rewardPending) {
            CancelInvoke("FireReward");
            FireReward();
        }
        else {
            rewardPending = true;
            scoreOuput.text = subgame.score.ToString();
            Invoke("FireReward", 0.1f);
        }
	}

    private void FireReward() {
        myAnimator.enabled = true;
        myAnimator.Play("Reward");
        subgame.audioController.PlayUI("reward");
        rewardPending = false;
    }

    public void ScreenShake () {
		// If no CameraShake was found in Awake, this call only retries the lookup, so shaking
		// begins with the next call after one exists.
		if (cameraShake != null) {
			cameraShake.allowShake = true;
			cameraShake.Shake(0.2f, 0.2f);
		}
		else {
			cameraShake = FindObjectOfType<CameraShake>();
		}
	}

	public void SetScore () {
		subgame.SetScore(scoreToSet);
		subgame.audioController.PlayUI("scored-reward");
	}

}
