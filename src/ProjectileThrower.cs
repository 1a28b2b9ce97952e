/*
 * Throws one projectile at a time toward the grandma lanes. Each spawn moves the thrower to a
 * random lane and picks a random target lane. It then chooses a bonus or malus prefab by
 * bonusChance and launches it on a ballistic arc. A new throw follows as soon as the last
 * projectile is destroyed.
 */
using UnityEngine;


public class ProjectileThrower : MonoBehaviour {
	[Range(0, 100)]
	public float bonusChance;
	public GameObject[] bonusProjectiles;
	public GameObject[] malusProjectiles;

	public Vector2 throwAngleRange = new Vector2(45, 75);

	private Grandma player;
	private Vector3 targetPosition;
	private GameObject projectile;

	// Use this for initialization
	void Start () {
		player = FindObjectOfType<Grandma>();
		SpawnProjectile();
	}

	void SpawnProjectile() {
		// Integer Random.Range excludes its upper bound, so the lanes are -1, 0 or 1 times xStep,
		// matching Grandma.Navigate.
		transform.position = new Vector3(Random.Range(-1, 2) * player.xStep, transform.position.y, transform.position.z);
		targetPosition = new Vector3(Random.Range(-1, 2) * player.xStep, player.transform.position.y, player.transform.position.z);

		if (Random.Range(0, 100) < bonusChance) {
			projectile = Instantiate(bonusProjectiles[Random.Range(0, bonusProjectiles.Length)] , transform.position, transform.rotation) as GameObject;
		} else {
			projectile = Instantiate(malusProjectiles[Random.Range(0, malusProjectiles.Length)] , transform.position, transform.rotation) as GameObject;
		}
		projectile.GetComponent<Rigidbody>().velocity = BallisticVel(targetPosition, Random.Range(throwAngleRange.x, throwAngleRange.y));
		projectile.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(0, 100), Random.Range(0, 100), Random.Range(0, 100)));
	}
	
	// Update is called once per frame
	void Update () {
		if (projectile == null) {
			SpawnProjectile();
		}
	}

	/// <summary>
	/// Finds the launch speed for the given elevation angle. For 6 units of level distance at 45
	/// degrees it is the square root of 6 times gravity, about 7.7 under default gravity.
	/// </summary>
	Vector3 BallisticVel(Vector3 target, float angle) {
		Vector3 dir = target - transform.position;
		
		float h = dir.y;
		
		dir.y = 0;
		
		float dist = dir.magnitude;
		
		float a = angle * Mathf.Deg2Rad;
		
		dir.y = dist * Mathf.Tan( a );
		// Adjusts the distance for the height difference so the arc still reaches a target above
		// or below.
		dist += h / Mathf.Tan( a );
		
		float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin( 2 * a ));
		return vel * dir.normalized;
	}
}
