/*
 * Shrink stops the particles and eases the beam's x and y scale toward zero each frame. Once x
 * falls to 0.1 or less, the object deactivates. Reset reactivates it, restores its original scale
 * and replays the particles.
 */
using UnityEngine;

public class UfoBeam : MonoBehaviour 
{
	bool doShrink;
	Vector3 shrinkTarget;
	Vector3 initScale;
	ParticleSystem particles;


	void Awake() 
	{
		initScale = transform.localScale;
		particles = GetComponentInChildren<ParticleSystem>();
		shrinkTarget = new Vector3(0, 0, transform.localScale.z);
	}

	void Update() 
	{
		if(doShrink)
		{
			if(transform.localScale.x <= 0.1f && gameObject.activeSelf)
			{
				gameObject.SetActive(false);
				doShrink = false;
			}

			// A Lerp factor of 20 × deltaTime closes most of the gap within a few frames.
			transform.localScale = Vector3.Lerp(transform.localScale, shrinkTarget, Time.deltaTime * 20);
		}
	}

	public void Shrink()
	{
		doShrink = true;
		particles.Stop();
	}

	public void Reset()
	{
		doShrink = false;
		gameObject.SetActive(true);
		transform.localScale = initScale;
		particles.Play ();
	}
}
