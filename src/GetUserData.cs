/*
 * Fetches each minigame's stored highscore from PlayFab and hands it to the matching menu button
 * for the current orientation. Awake turns every minigame identifier into a data key and maps that
 * key to both the portrait and the landscape GameButton. OnEnable requests all the keys, or, when
 * PlayFab is not ready, marks every button with -1 after 0.1 s. For the game currently running, a
 * higher local MenuScreen highscore replaces the server value and is sent back.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class GetUserData : MonoBehaviour {
	private GameCollection gameCollection;
	private PlayerSettingsScript playerSettings;
	private MenuScreen menu;

	private List<string> gameNames = new List<string>();

	private Dictionary<string, GameButton> gameButtonsPortrait = new Dictionary<string, GameButton>();
	private Dictionary<string, GameButton> gameButtonsLandscape = new Dictionary<string, GameButton>();

	#region UnityFunctions
	private void Awake () {
		playerSettings = FindObjectOfType<PlayerSettingsScript>();
		gameCollection = FindObjectOfType<GameCollection>();
		menu = FindObjectOfType<MenuScreen>();

        // Keys take the form name_highscore, the same form MenuScreen builds for its own game, so
        // both scripts read the same server entry. Two minigames with the same trailing name would
        // make Dictionary.Add throw.
        for (var i = 0; i < gameCollection.minigames.Length; i++) {
            var gameName = GetGameNameFromIdentifier(gameCollection.minigames[i].identifier);
            string sDataName = gameName + "_highscore";
            gameNames.Add(sDataName);
            gameButtonsPortrait.Add(sDataName, gameCollection.minigames[i].gameButtonPortrait.GetComponent<GameButton>());
			gameButtonsLandscape.Add(sDataName, gameCollection.minigames[i].gameButtonLandscape.GetComponent<GameButton>());
		}
	}

    private void OnEnable() {
        if (PlayFabService.isReady) {
            PlayFabService.GetUserData(gameNames, OnUserData);
        }
        else {
            Invoke("OnNoUserData", 0.1f);
        }
	}
	#endregion

	#region PlayFab
	private void OnNoUserData() {
		Debug.Log("No User data");
		if (playerSettings.orientation == PlayerSettingsScript.Orientations.Portrait) {
			foreach (KeyValuePair<string, GameButton> g in gameButtonsPortrait) {
				gameButtonsPortrait[g.Key].OnMinigameHighscore(-1);
			}
		}
		else {
			foreach (KeyValuePair<string, GameButton> g in gameButtonsLandscape) {
				gameButtonsLandscape[g.Key].OnMinigameHighscore(-1);
			}
		}
	}

    /// <summary>
    /// GOT USER DATA BACK!!ONE
    /// </summary>
    /// <param name="data"></param>
	private void OnUserData(Dictionary<string, string> data) {
		if (playerSettings.orientation == PlayerSettingsScript.Orientations.Portrait) {

			foreach (KeyValuePair<string, GameButton> g in gameButtonsPortrait) {
				if (gameButtonsPortrait[g.Key].gameObject.activeSelf) {
					if (data != null && data.ContainsKey(g.Key)) {
						int gameScore = 0;
						if (int.TryParse(data[g.Key], out gameScore)) {
							// GameButton.identifier is filled in by GameCollection.Start, so a
							// match with the settings identifier marks the button of the running
							// game, whose local score wins when it is higher.
							if (gameButtonsPortrait[g.Key].identifier == playerSettings.identifier && menu.highscore > gameScore) {
                                PlayFabService.SetUserHighscore(menu.highscore);
                                gameButtonsPortrait[g.Key].OnMinigameHighscore(menu.highscore);
							}
							else {
								gameButtonsPortrait[g.Key].OnMinigameHighscore(gameScore);
							}
						}
					}
					else {
						// A missing key, or no data at all, shows as 0, while a value that fails
						// to parse leaves the button untouched.
						gameButtonsPortrait[g.Key].OnMinigameHighscore(0);
					}
				}
			}
		}
		else {
			foreach (KeyValuePair<string, GameButton> g in gameButtonsLandscape) {
				if (gameButtonsLandscape[g.Key].gameObject.activeSelf) {
					if (data != null && data.ContainsKey(g.Key)) {
						int gameScore = 0;
						if (int.TryParse(data[g.Key], out gameScore)) {
                            if (gameButtonsLandscape[g.Key].identifier == playerSettings.identifier && menu.highscore > gameScore) {
                                PlayFabService.SetUserHighscore(menu.highscore);
								gameButtonsLandscape[g.Key].OnMinigameHighscore(menu.highscore);
							}
							else {
								gameButtonsLandscape[g.Key].OnMinigameHighscore(gameScore);
							}
						}
					}
					else {
						gameButtonsLandscape[g.Key].OnMinigameHighscore(0);
					}
				}
			}
		}
	}
	#endregion

	#region StaticFunctions
	/// <summary>
	/// Keeps the text after the last dot: for "a.b.runner" the last dot is at 3, Remove(0, 4) gives
	/// "runner". With no dot, or a dot only at index 0, the identifier comes back unchanged.
	/// </summary>
	private static string GetGameNameFromIdentifier(string identifier) {
		var from = identifier.LastIndexOf(".");
		if (from > 0) {
			from++;
			identifier = identifier.Remove(0, from);
		}
		return identifier;
	}
	#endregion
}
