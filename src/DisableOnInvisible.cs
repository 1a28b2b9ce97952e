using UnityEngine;

/// <summary>
/// Hides or destroys an object once it leaves view, but only when the player is already to its
/// right.
/// </summary>
public class DisableOnInvisible : MonoBehaviour {
	public bool destroyOnInvisible;

	private Player player;

	void Awake() {
		player = FindObjectOfType<Player>();
	}

	/// <summary>
	/// If the visibility changes, then we have to disable the invisible sprite.
	/// </summary>
	void OnBecameInvisible() {
		if(player != null)
		{
			if(player.transform.position.x > transform.position.x)
			{
				if(destroyOnInvisible)
					Destroy(gameObject);
				else
					gameObject.SetActive(false);
			}
		}
	}
}
