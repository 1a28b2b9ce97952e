/*
 * Destroys the whole hierarchy this object belongs to and ends the round when the object falls
 * below the deadZone height. With the timer on, it also does so after timeToEndRound seconds, 2 by
 * default.
 */
using UnityEngine;

public class Deadzone : MonoBehaviour {
	public float deadZone;
	public float timeToEndRound = 2;
	public bool activateTimer = true;

	private Subgame mySubgame;
	private float timer;

	void Awake() {
		mySubgame = FindObjectOfType<Subgame>();
	}

	// Update is called once per frame
	void Update () {
		if (activateTimer) {
			timer += Time.deltaTime;
		}

		if (transform.position.y < deadZone || (activateTimer && timer >= timeToEndRound)) {
			Destroy(transform.root.gameObject);
			mySubgame.EndGame();
		}
	}
}
