/*
 * Lets UI events play or stop sounds through the scene's Subgame audio controller; nothing happens
 * when no Subgame was found.
 */
using UnityEngine;

public class UISound : MonoBehaviour
{
	private Subgame mySubgame;
	void Start()
	{
		mySubgame = FindObjectOfType<Subgame>();
	}

	public void PlaySound(string name)
	{
		if (mySubgame != null)
		{
			mySubgame.audioController.PlayUI(name);
		}
	}

	public void StopAllSounds()
	{
		if (mySubgame != null)
		{
			mySubgame.audioController.StopAllSounds();
		}
	}
}
