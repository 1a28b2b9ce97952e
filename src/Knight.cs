/*
 * Player for the knight minigame. While he is idle an indicator spins in place, and a click sends
 * him running along its facing. Touching any trigger scores a point, stops him and speeds up the
 * spin. Running out of the renderer's view ends the KnightSubgame.
 */
using UnityEngine;

public class Knight : Player {
	public GameObject indicator;
	public GameObject visuals;
	
	public float runSpeed = 5f;
	public float indicatorSpeed = 10f;
	public float multiplierStep = 0.5f;

	private Vector3 initPosition;
	private float indicatorSpeedMultiplier = 1f;
	private bool running;

	private KnightSubgame mySubgame;
	private Animator myAnimator;
	private Renderer myRenderer;

	void Awake() {
		initPosition = transform.position;
		mySubgame = FindObjectOfType<KnightSubgame>();
		myAnimator = GetComponentInChildren<Animator>();
		myRenderer = GetComponentInChildren<Renderer>();
	}

	void Update () {
		// PC Input
		if (Input.GetMouseButtonDown(0)) {
			running = true;
			myAnimator.SetFloat("RunSpeed", 5);

			if (visuals != null) {
				visuals.transform.rotation = indicator.transform.rotation;
			}
		}

		// End game if knight is not visible
		if (running && !myRenderer.isVisible) {
			running = false;
			mySubgame.EndGame();
		}

		if (indicator != null && !running) {
			// The angle is in degrees per frame, scaled by the multiplier: with a step of 0.5 it
			// becomes 1, 1.5 and then 2 times indicatorSpeed after each hit.
			indicator.transform.RotateAround(indicator.transform.position, Vector3.up, indicatorSpeed * indicatorSpeedMultiplier);
		} else if (running) {
			transform.Translate(indicator.transform.forward * runSpeed * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider other) {
		mySubgame.AddScore(1);
		myAnimator.SetFloat("RunSpeed", 0);
		indicatorSpeedMultiplier += multiplierStep;
		running = false;
		Destroy(other.gameObject);
	}

	/// <summary>
	/// Returns him to the position recorded in Awake and restores the base spin speed.
	/// </summary>
	public override void Reset() {
		running = false;
		transform.position = initPosition;
		indicatorSpeedMultiplier = 1;
		myAnimator.SetFloat("RunSpeed", 0);
	}
}
