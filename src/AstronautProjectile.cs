using UnityEngine;

/// <summary>
/// On collision with an object tagged "Defeatable", finds its parent Astronaut, calls Hit once and
/// marks it dead.
/// </summary>
public class AstronautProjectile : MonoBehaviour 
{
    Astronaut astronaut;
    
	void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Defeatable")
        {
			astronaut = other.gameObject.GetComponentInParent<Astronaut>();
            foreach(ContactPoint collisionPoint in other.contacts)
            {
                if(!astronaut.isDead)
                {
                    astronaut.Hit(collisionPoint.normal);
                    // Set at once, so only the first contact point calls Hit.
                    astronaut.isDead = true;
                }
            }
			// This also covers a collision reporting no contact points, which would otherwise
			// leave the astronaut alive.
			astronaut.isDead = true;
        }
    }
}
