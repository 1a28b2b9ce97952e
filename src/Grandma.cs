/*
 * Runs the grandma minigame's player: she slides between three lanes and keeps a charge bar up by
 * clicking to a steady rhythm and catching bonus objects. Malus hits and time drain the bar, and
 * the GrandmaSubgame ends when it empties. Bonus catches add score, and past 15 they switch on an
 * extra ProjectileThrower.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grandma : Player {
	public Image chargeBar;
	public GameObject headbangGFX;
	public ProjectileThrower additionalThrower;
	public int xStep = 3;
	public float speed = 20;

	public Vector2 headbangRange = new Vector2(0.25f, 0.75f);
	public float headbangTolerance = 0.1f;

	public float decreaseSpeed = 0.025f;
	public float fillStep = 0.05f;

	private Vector3 targetPosition;
	private Animator myAnimator;
	private GrandmaSubgame mySubgame;
	private CameraShake cameraShake;
	private float lastHeadbang;
	private float headbangBeat;
	private int curPosition = 0;
	private bool fillUp;

	// Use this for initialization
	void Start () {
		myAnimator = GetComponent<Animator>();
		mySubgame = FindObjectOfType<GrandmaSubgame>();
		cameraShake = FindObjectOfType<CameraShake>();
	}
	
	// Update is called once per frame
	void Update () {
		// Animation speed is the distance left to the target lane, so she settles to idle on
		// arrival.
		myAnimator.SetFloat("RunSpeed", Mathf.Abs(targetPosition.x - transform.position.x));
		transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);

		// lastHeadbang starts at 0, so the first click is timed from scene start. The first
		// interval inside headbangRange, 0.25 to 0.75 seconds by default, becomes the beat.
		if (Input.GetMouseButtonDown(0)) {
			// First beat assignment
			if (headbangBeat == 0) {
				// Make sure the first hit isn't too fast!
				float timeDiff = Time.time - lastHeadbang;
				if (timeDiff < headbangRange.x) {
					Debug.Log ("Too fast!");
				
				// Make sure the first hit isn't too slow!
				} else if (timeDiff > headbangRange.y) {
					Debug.Log ("Too slow!");
				
				// Good starting beat!
				} else {
					Debug.Log ("New Headbang Beat Set");
					headbangBeat = (Time.time - lastHeadbang);
				}
			
			// Rest of the beats, where you hit to a specific rhythm
			} else {
				// Good beat
				if (RoughlyEqual(headbangBeat, (Time.time - lastHeadbang))) {
					Debug.Log ("Good Headbang");

					if (headbangGFX != null) {
						Instantiate(headbangGFX, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation);
					}

					// Each on-beat click adds fillStep, capped at 1; a 0.5 s beat with tolerance
					// 0.1 accepts intervals from 0.4 to 0.6 s.
					chargeBar.fillAmount = Mathf.Clamp(chargeBar.fillAmount + fillStep, 0, 1f);

				// Bad beat
				} else {
					Debug.Log ("Bad Headbang");
				}
			}
			
			// Set on every click, good or bad, so each interval is measured from the click before
			// it.
			lastHeadbang = Time.time;
		}

		// After a bonus the bar refills at 0.75 per second until full; otherwise it drains by
		// decreaseSpeed per second, which takes 40 seconds from full at 0.025.
		if (fillUp) {
			if (chargeBar.fillAmount < 1) {
				chargeBar.fillAmount += Time.deltaTime * 0.75f;
			} else {
				fillUp = false;
			}
		} else {
			chargeBar.fillAmount -= Time.deltaTime * decreaseSpeed;
		}

		if (chargeBar.fillAmount <= 0) {
			mySubgame.EndGame();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Bonus") {
			fillUp = true;
			myAnimator.SetTrigger("Buff");
			Destroy(other.gameObject);
			mySubgame.AddScore(1);

			// Activate a new thrower after a given score.
			if (mySubgame.score > 15) {
				additionalThrower.enabled = true;
			}
		} else if (other.tag == "Malus") {
			chargeBar.fillAmount = Mathf.Clamp01(chargeBar.fillAmount - 0.5f);
			cameraShake.Shake(0.2f, 0.2f);
			Destroy(other.gameObject);
		}
	}

	bool RoughlyEqual(float a, float b) {
		return (Mathf.Abs(a - b) < headbangTolerance);
	}

	public void Navigate(int direction) {
		// Lanes are -1, 0 and 1, so with xStep 3 the target x is -3, 0 or 3, and pushing past an
		// edge keeps the current lane.
		curPosition = Mathf.Clamp(curPosition + direction, -1, 1);
		targetPosition = new Vector3(xStep * curPosition, transform.position.y, transform.position.z);
	}

	public override void Reset() {
		chargeBar.fillAmount = 1;
		additionalThrower.enabled = false;
		transform.position = Vector3.zero;
	}
}
