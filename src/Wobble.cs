/*
 * Bobs the object vertically on a sine wave, with a random phase per object. Its amplitude equals
 * the Astronaut's crazinessFactor clamped to maxAmplitude.
 */
using UnityEngine;

public class Wobble : MonoBehaviour
{
	public float maxAmplitude = 2.0f;
	public float amplitudeIncrease = 1.0f;
	public float speed = 1.0f;

	Vector3 startPosition;
	float randomSin;
	Astronaut player;
	float amplitude;

	void Start (){
		startPosition = transform.position;
		//randomized movement
		player = FindObjectOfType<Astronaut>();
		randomSin = Random.Range (0, Mathf.PI * 0.5f);
	}
	
	void Update () 
	{
		amplitude = Mathf.Clamp(player.crazinessFactor,0, maxAmplitude);
		// While the amplitude is near zero, the base is re-taken so the bobbing starts from
		// wherever the object currently is.
		if(amplitude < 0.01f){
			startPosition = transform.position;
		}
		transform.position = new Vector3(transform.position.x, startPosition.y + (Mathf.Sin (randomSin + (Time.time * speed)) * (amplitude)), transform.position.z);
	}
}
