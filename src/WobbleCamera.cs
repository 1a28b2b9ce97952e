/*
 * While applyEffect is set, rolls the camera around the player on the z axis by a sine angle
 * scaled by crazinessFactor. When it is cleared, the camera eases back to its start pose, then
 * Reset snaps it there and turns the effect back on.
 */
using UnityEngine;

public class WobbleCamera : MonoBehaviour
{
	public bool applyEffect;
	public float amount = 10.0f;
	public float speed = 1.0f;

	Astronaut player;
	Vector3 startPosition;
	Quaternion startRotation;
	

	void Start (){
		player = FindObjectOfType<Astronaut>();
		startRotation = transform.rotation;
		startPosition = transform.position;
	}

	void Update ()
	{
		if(applyEffect){
			float cameraRotation = Mathf.Sin (Time.time * speed) * (amount*player.crazinessFactor);

			// RotateAround adds to the current pose, so each frame's angle accumulates, not sets.
			transform.RotateAround(player.transform.position, Vector3.forward, cameraRotation);
		}else{
			float timeFactor = Time.deltaTime*10;
			Quaternion target = Quaternion.Lerp(transform.rotation, startRotation, timeFactor);
			transform.position = Vector3.MoveTowards(transform.position, startPosition, timeFactor);
			transform.rotation = target;
			// Both 0.05 thresholds must be met before snapping back.
			if(Vector3.Distance(transform.position, startPosition) < 0.05f && Quaternion.Angle(transform.rotation, startRotation) < 0.05f){
				Reset ();
			}
		}	
	}

	public void Reset(){
		transform.rotation = startRotation;
		transform.position = startPosition;
		applyEffect = true;
	}
}
