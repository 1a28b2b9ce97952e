/*
 * Destroys the object once its particle system has no live particles and has stopped emitting.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
	private ParticleSystem ps;
	
	void Start()
	{
		ps = GetComponent<ParticleSystem>();
	}
	
	void Update ()
	{
		if(ps && !ps.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
