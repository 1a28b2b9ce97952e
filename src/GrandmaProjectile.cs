/*
 * Destroys the projectile on its first collision with anything that has no Player component,
 * leaving optional particles where it hit.
 */
using UnityEngine;

public class GrandmaProjectile : MonoBehaviour {
	public ParticleSystem destroyParticles;

	void OnCollisionEnter(Collision other) {
		if (!other.gameObject.GetComponent<Player>()) {
			if (destroyParticles != null) {
				Instantiate(destroyParticles, transform.position, Quaternion.Euler(Vector3.zero));
			}
			
			Destroy(gameObject);
		}
	}
}
