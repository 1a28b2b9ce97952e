/*
 * Lists the minigames with their portrait and landscape buttons; Start copies each minigame's
 * identifier onto both buttons' GameButton, where GetUserData later compares it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCollection : MonoBehaviour {
	[System.Serializable]
	public class Minigame {
		public string identifier;
		public Button gameButtonPortrait;
		public Button gameButtonLandscape;
	}

	public Minigame[] minigames;

	// Use this for initialization
	void Start () {
		foreach (var game in minigames) {
			game.gameButtonPortrait.GetComponent<GameButton>().identifier = game.identifier;
			game.gameButtonLandscape.GetComponent<GameButton>().identifier = game.identifier;
		}
	}
}
