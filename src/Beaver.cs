/*
 * Runs a rising-water building game for the beaver, a Player. After the first wood is delivered,
 * the water climbs each frame, and once it passes deathY the Subgame ends. Each wood that enters
 * the trigger adds a point, speeds up both the water and the PugSupplyUnit, refills its charge
 * bar, rerolls the wind and restarts AnimatePlayer. While AnimatePlayer holds charge true, Update
 * lowers the water and scrolls the background instead. Reset puts the water, its speed and the
 * supply unit back to their start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Beaver : Player 
{
	public float deathY = -2.5f;
	public float waterSpeed = 0.6f;
	public float waterRetreatSpeed = 1.5f;
	public GameObject woodPrefab;
	public GameObject[] indicators;
	public float buildStep = 1.5f;
	public Transform water;
	public float maxWind = 2.0f;
	public float maxWaterDistance = 5.0f;
	public Renderer background;
	public GameObject rain;
	public PugSupplyUnit pugSupplyUnit;
	public GameObject wood;
	[HideInInspector] public float currentWind;
	[HideInInspector] public bool charge;

	Vector3 initPosition;
	float initWaterSpeed;
	Vector3 chargePosition;
	Vector3 waterInitPosition;
	bool firstWoodDelivered;

	Subgame mySubgame;
	CameraShake cameraShake;
	Animator myAnimator;


	void Awake() 
	{
		mySubgame = FindObjectOfType<Subgame>();
		myAnimator = GetComponentInChildren<Animator>();
		cameraShake = FindObjectOfType<CameraShake>();

		waterInitPosition = water.position;
		initPosition = transform.position;
		// The charge target sits two build steps above the start, so with buildStep 1.5 it is 3
		// units up.
		chargePosition = new Vector3(initPosition.x, initPosition.y + (buildStep*2), initPosition.z);
		initWaterSpeed = waterSpeed;

		SetWind();
	}
		
	void Update() 
	{
		// The rain tilts toward currentWind/maxWind × 45 degrees; a wind of 1 with maxWind 2 eases
		// it toward 22.5°.
		rain.transform.rotation = Quaternion.Lerp(rain.transform.rotation, Quaternion.Euler(new Vector3(0, 0, currentWind/maxWind * 45)), Time.deltaTime * 10);
		if(charge){
			if(cameraShake != null){
				cameraShake.Shake(0.1f, 0.25f);
			}
			water.position = new Vector3(water.position.x, water.position.y - (Time.deltaTime * waterRetreatSpeed), water.position.z);
			if(background != null){
				Vector2 offset = new Vector2(background.material.GetTextureOffset("_MainTex").x, background.material.GetTextureOffset("_MainTex").y + (Time.deltaTime * 0.05f));
				background.material.SetTextureOffset("_MainTex", offset);
				// The vertical texture offset wraps back to 0 once it reaches 1.
				if(background.material.GetTextureOffset("_MainTex").y >= 1){
					background.material.SetTextureOffset ("_MainTex", new Vector2(background.material.GetTextureOffset("_MainTex").x, 0));
				}
			}
		}else{
			if(firstWoodDelivered){
				// The water only rises after the first delivery. It is clamped between
				// maxWaterDistance below its start and y 10.
				water.position = new Vector3(water.position.x, Mathf.Clamp(water.position.y + (Time.deltaTime * waterSpeed), waterInitPosition.y - maxWaterDistance, 10), water.position.z);
			}
		}

		if(firstWoodDelivered)
		{
			if(water.position.y > deathY)
			{
				mySubgame.EndGame();
			}
		}
	}

	IEnumerator AnimatePlayer()
	{
		charge = true;
		
		// MoveTowards lands exactly on the target, so these loops end: the beaver rises at 5
		// units/s and then sinks back at 3.
		while(transform.position != chargePosition)
		{
			transform.position = Vector3.MoveTowards(transform.position, chargePosition, Time.deltaTime * 5);
			yield return null;
		}

		while(transform.position != initPosition)
		{
			transform.position = Vector3.MoveTowards(transform.position, initPosition, Time.deltaTime * 3);
			yield return null;
		}

		charge = false;
	}

	void OnDisable()
	{
        StopCoroutine("AnimatePlayer");
        // Before the beaver snaps back to its start, the water drops by however far the beaver had
        // moved from it.
        float dist = Mathf.Abs(Vector3.Distance(transform.position, initPosition));
        transform.position = initPosition;
        water.position -= Vector3.up * dist;
        charge = false;
    }

    void OnTriggerEnter2D(Collider2D other)
	{
		if(other.GetComponent<Wood>())
		{
			if(!firstWoodDelivered)
			{
				firstWoodDelivered = true;
			}

			mySubgame.AddScore(1);
			// Speed grows by score/50 of the initial value, so a score of 25 gives 1.5× the
			// starting water speed.
			waterSpeed = initWaterSpeed + (initWaterSpeed * (mySubgame.score/50.0f));

			pugSupplyUnit.moveSpeed = pugSupplyUnit.initMoveSpeed + (pugSupplyUnit.initMoveSpeed * (mySubgame.score/50.0f));
			pugSupplyUnit.chargeBar.fillAmount = 1;
			myAnimator.SetTrigger("Plant");
			SetWind();

			// Stopping first makes every delivery restart the lift from wherever the beaver is
			// now.
			StopCoroutine("AnimatePlayer");
			StartCoroutine("AnimatePlayer");

			Destroy(other.gameObject);
			// Destroy is deferred to the end of the frame, so GetComponent still finds the Wood to
			// remove from the list.
			pugSupplyUnit.allWood.Remove(other.GetComponent<Wood>());
			mySubgame.audioController.Play2D("beaver-build",initialPitch:0.8f, volume: 1.0f);
		}
	}

	public void SetWind()
	{
		currentWind = Random.Range(-maxWind, maxWind);
	}


	public void ShowWood(bool showWood){
		wood.SetActive (showWood);
	}

	public override void Reset()
	{
		firstWoodDelivered = false;
		water.position = waterInitPosition;
		waterSpeed = initWaterSpeed;
		pugSupplyUnit.Reset();
		ShowWood (false);
		SetWind();
	}
}
