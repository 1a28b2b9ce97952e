/*
 * Runs a minigame's menu: it plays the intro logo sequence, then fetches the game's highscore from
 * PlayFab and starts the music. The highscore property merges three sources: the in-memory value,
 * the "Highscore" player preference and the PlayFab user data. It writes changes back to all of
 * them and to the on-screen text. Awake reads the subgame field to color UI, set the logo and
 * attach scroll targets, so that field has to be assigned first.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class MenuScreen : MonoBehaviour {
    const float c_introFadeSpeed = 2.0f;

	[HideInInspector]
	public Subgame subgame;

    public Image introContainer;

	public float logoDuration = 2.0f;
	public Image logoContainer;
	public Image logoBackground;

	public Text highscoreOutput;

	public RotateObjectByInput scrollContainer;
	public RotateObjectByInput scrollContainerLandscape;

    public GameObject trophyPrefab;

	public List<Image> colorizeUIElements = new List<Image>();

	private int _highscore;
	/// <summary>
	/// Setting only takes effect when the new value exceeds the current one. A saved preference
	/// that is still higher wins: with current 10, new 15 and saved 20, the value becomes 20. Each
	/// accepted change is pushed to PlayFab and shown in both score texts.
	/// </summary>
	public int highscore {
		get {
			return _highscore;
		}
		set {
			if (value > _highscore) {
                _highscore = value;

                if (PlayerPrefs.GetInt("Highscore") <= _highscore) {
                    PlayerPrefs.SetInt("Highscore", _highscore);
                }
                else {
                    _highscore = PlayerPrefs.GetInt("Highscore");
                }

                highscoreOutput.text = _highscore.ToString();

                PlayFabService.SetUserHighscore(_highscore);

                if (subgame.bestScoreOutput) {
                    subgame.bestScoreOutput.text = _highscore.ToString();
                }
            }
		}
	}

    #region UnityFunctions
    private void Awake () {
        PlayFabService.Initialize();

		foreach (var img in colorizeUIElements) {
			img.color = subgame.baseColor;
		}

		if (subgame.gameLogo != null) {
			logoContainer.sprite = subgame.gameLogo;
		}

		if (scrollContainer != null) {
			scrollContainer.target = subgame.scrollPuppetMenu;
		}

		if (scrollContainerLandscape != null) {
			scrollContainerLandscape.target = subgame.scrollPuppetMenu;
		}

		highscoreOutput.text = PlayerPrefs.GetInt("Highscore").ToString();
	}

	private void Start () {
		// Lets touches count as mouse button 0, which the intro's tap-to-skip checks rely on.
		Input.simulateMouseWithTouches = true;
        
        StartCoroutine(ShowIntroScreen());
	}
	#endregion

    /// <summary>
    /// Each intro image fades in over 0.5 s (speed 2), holds for logoDuration, then fades out. A
    /// tap during the fade-in cuts it short and skips the hold, and a tap during the hold ends it
    /// early. The fade-out starts from whatever opacity was reached.
    /// </summary>
    private IEnumerator ShowIntroScreen() {
        foreach (var introScreen in subgame.introScreens) {
            introContainer.sprite = introScreen;
            introContainer.color = Color.clear;

            float fade = 0;
            var skipped = false;
            while (fade < 1.0f) {
                fade = Mathf.MoveTowards(fade, 1.0f, Time.deltaTime * c_introFadeSpeed);
                introContainer.color = Color.Lerp(Color.clear, Color.white, fade);

                if (Input.GetMouseButtonDown(0)) {
                    skipped = true;
                    subgame.audioController.FadeSound("logo-sound", 0.0f, c_introFadeSpeed);
                    break;
                }

                yield return null;
            }

            subgame.audioController.PlayUI("logo-sound");

            var timer = skipped ? 0.0f : logoDuration;
            while (timer > 0) {
                timer -= Time.deltaTime;
                if (Input.GetMouseButtonDown(0))
                {
                    subgame.audioController.FadeSound("logo-sound", 0.0f, c_introFadeSpeed);
                    break;
                }

                yield return null;
            }

            while (fade > 0.0f) {
                fade = Mathf.MoveTowards(fade, 0.0f, Time.deltaTime * c_introFadeSpeed);
                introContainer.color = Color.Lerp(Color.clear, Color.white, fade);
                yield return null;
            }
        }

        // The highscore fetch waits until every intro image is done, and is skipped entirely when
        // PlayFab is not ready.
        if (PlayFabService.isReady) {
            GetHighscore();
        }
        else {
            UnityEngine.Debug.Log("Can't get highscore for this game from Playfab, there seems to be no internet!");
        }

        // The black backdrop fades to clear over 0.5 s; only then is it disabled and the music
        // started.
        float backgroundFade = 1;
        while(backgroundFade > 0.0f) {
            backgroundFade = Mathf.MoveTowards(backgroundFade, 0.0f, Time.deltaTime * c_introFadeSpeed);
            logoBackground.color = Color.Lerp(Color.clear, Color.black, backgroundFade);
            yield return null;
        }

        logoBackground.gameObject.SetActive(false);

        subgame.PlayMusic(play: true);

        if (subgame.ambientSound != string.Empty) {
            subgame.audioController.Play2D(subgame.ambientSound, 1.0f, 1.0f, true);
        }
    }

    private void GetHighscore () {
        var gname = GetGameNameFromIdentifier(Application.bundleIdentifier);
        string sDataName = gname + "_highscore";
        var args = new List<string>();
        args.Add(sDataName);
        PlayFabService.GetUserData(args, SetHighscore);
    }

    /// <summary>
    /// A stored value that fails to parse becomes 0, which never raises the highscore. Without the
    /// key, the saved preference is offered to the setter, which accepts it only if it is higher
    /// than the current value.
    /// </summary>
    private void SetHighscore(Dictionary<string, string> data) {
        var gname = GetGameNameFromIdentifier(Application.bundleIdentifier);
        string sDataName = gname + "_highscore";
        if (data.ContainsKey(sDataName)) {
            int difficulty;
            int.TryParse(data[sDataName], out difficulty);

            if (highscore < difficulty) {
                highscore = difficulty;
            }

            PlayerPrefs.SetInt("Highscore", Mathf.Max(highscore, PlayerPrefs.GetInt("Highscore")));
        }
        else {
            highscore = PlayerPrefs.GetInt("Highscore");
            UnityEngine.Debug.Log("Fallback");
        }
    }

    public void NewGame () {
		subgame.NewGame();
	}

	public void ToggleMenuSpecifics (bool active) {
		subgame.menuSpecifics.SetActive(active);
	}

	#region StaticFunctions
	/// <summary>
	/// Calls to this method are removed unless UNITY_EDITOR is defined.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void Log (string message) {
		UnityEngine.Debug.Log(message);
	}

	/// <summary>
	/// Same trimming as in GetUserData: the text after the bundle identifier's last dot names the
	/// data key.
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
