/*
 * Acts as a pickup trigger. When a collider under an Astronaut enters, it clears that astronaut's
 * craziness, adds value to the score, plays a sound and destroys itself.
 */
using UnityEngine;

public class AstronautCapsule : MonoBehaviour 
{	
	AstronautSubgame mySubgame;

	public int value = 5;

	void Start () 
	{
		mySubgame = FindObjectOfType<AstronautSubgame>();
	}

	void OnTriggerEnter(Collider other)
	{
		if((bool) other.gameObject.GetComponentInParent<Astronaut>())
		{
			other.gameObject.GetComponentInParent<Astronaut>().ResetCraziness();
			mySubgame.AddScore(value);
			mySubgame.audioController.Play2D("astronaut-pill", 1f, 1f, false);
			// Destroy takes effect at frame end, so zeroing value keeps a repeated trigger in this
			// frame from scoring twice.
			value = 0;
            Destroy(gameObject);
		}
	}
}
