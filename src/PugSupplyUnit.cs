/*
 * Sweeps its parent back and forth across the camera viewport at moveSpeed. A click not over UI
 * hides the instructions and, if the charge bar is full, triggers the Drop animation and empties
 * the bar. The bar refills over time and shakes once when it is full again after a drop. DropWood
 * spawns wood and records it in allWood, which Beaver and Reset remove entries from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PugSupplyUnit : MonoBehaviour
{
	public GameObject woodPrefab;
	public Vector2 moveRange = new Vector2(0.1f,0.9f);
	public float moveSpeed = 2.0f;
	public float moveHeight = 0.75f;
	public float rechargeTime = 0.75f;
	public Image chargeBar;

	[HideInInspector] public List<Wood> allWood = new List<Wood>();
	[HideInInspector] public float initMoveSpeed;
	Subgame mySubgame;
	float lerpFactor;
	Animator myAnimator;

	bool chargebarShaked = true;

	void Awake() 
	{
		mySubgame = FindObjectOfType<Subgame>();
		myAnimator = GetComponent<Animator>();
		initMoveSpeed = moveSpeed;

	}

	void Update() 
	{
		lerpFactor += Time.deltaTime * moveSpeed;
		// PingPong bounces lerpFactor between 0 and 1; with moveRange 0.1–0.9, a value of 0.5
		// gives viewport x 0.5.
		float horizontalLocation = moveRange.x + (Mathf.PingPong(lerpFactor, 1) * (moveRange.y - moveRange.x));
		// The depth is the negated initial camera z, so a camera at z -10 gives a depth of 10.
		Vector3 vantageSpot = new Vector3(horizontalLocation, moveHeight, -mySubgame.cameraController.initPos.z);
		transform.parent.transform.position = mySubgame.cameraController.myCamera.ViewportToWorldPoint(vantageSpot);

		if(Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
		{
			mySubgame.ToggleInstructions(false, 2.0f);

			if(chargeBar.fillAmount >= 1)
			{
				myAnimator.SetTrigger("Drop");
				chargeBar.fillAmount = 0;
			}
		}

		if(chargeBar.fillAmount < 1)
		{
			// rechargeTime is a fill rate per second, so 0.75 refills the bar in about 1.33
			// seconds.
			chargeBar.fillAmount = Mathf.Clamp01(chargeBar.fillAmount += Time.deltaTime * rechargeTime);
		}
		else if(!chargebarShaked && chargeBar.IsActive()){
			chargeBar.GetComponent<UIShake>().StartCoroutine("Shake", 0.5f);
			chargebarShaked = true;
		}

	}

	public void DropWood()
	{
		// Wood appears 2.5 units above the unit.
		Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y + 2.5f,transform.position.z);
		var wood = (GameObject) Instantiate(woodPrefab, spawnPos, Quaternion.Euler(Vector3.zero));
		allWood.Add (wood.GetComponent<Wood>());
		mySubgame.audioController.Play2D("beaver-spawn-wood",initialPitch: 1.5f);
		chargebarShaked = false;
	}

	public void Reset()
	{
		moveSpeed = initMoveSpeed;
		foreach(Wood item in allWood){
			Destroy (item.gameObject);
		}
		allWood.Clear ();
		chargeBar.fillAmount = 1;
		myAnimator.ResetTrigger ("Drop");
		myAnimator.Play ("Idle");
		chargebarShaked = true;
	}

	void OnDisable()
	{
		chargeBar.fillAmount = 1;
		if(myAnimator.isInitialized){
			myAnimator.ResetTrigger("Drop");
		}
		if(myAnimator.isInitialized){
			myAnimator.Play("Idle");
		}
	}


}
