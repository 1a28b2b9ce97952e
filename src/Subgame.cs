/*
 * Provides the round flow that every subgame builds on. Awake wires up ads, shared audio, UI
 * colours and music, and hides the game until NewGame closes the menu. NewGame starts a round and
 * zeroes the score; EndGame ends it, reports play count and time to PlayFab, shows the end screen
 * and decides on rewarded-video and interstitial ads. isGameRunning guards both, so a repeated
 * call neither restarts nor re-ends a round. Subclasses override NewGame and UpdateScore and call
 * the base first.
 */
using AppodealAds.Unity.Api;
using PlayFab;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Subgame : MonoBehaviour
{
    public string androidAppKey;
    public string iOSAppKey;
    public Sprite[] introScreens;
    public Sprite gameLogo;
    public Color baseColor;
    /// <summary>
    /// Hidden from the Inspector; it changes through AddScore, SetScore and NewGame.
    /// </summary>
    [HideInInspector] public int score;
    public Image[] colorizeUIElements;
    public GameObject game;
    public GameObject ingameUI, endScreen, rewardedVideoFailedScreen;
    public Text currentScoreOutput, bestScoreOutput;
    public CameraController cameraController;
    public Button rewardButton;
    public Text scoreOutput;
    public GameObject menuSpecifics;
    public Transform scrollPuppetMenu;
    public Reward rewardEffect;
    public CanvasGroup instructions;
    /// <summary>
    /// Finished rounds counted before an interstitial is armed. With 3, the third EndGame arms it
    /// and the next EndGame shows it, when the player is not logged in with an account.
    /// </summary>
    public int roundsUntilAd = 3;

    public AudioClip introMusicClip;
    public AudioClip musicClip;
    public AudioItem[] gameAudioClips;
    [HideInInspector] public AudioController audioController;

    public Material trophyMaterial;
    public string ambientSound;

    /// <summary>
    /// Starts true; ToggleMenu keeps it matching whether the menu is shown, and subclasses read it
    /// to pause scoring.
    /// </summary>
    protected bool inMenu = true;
    protected bool isGameRunning;
    /// <summary>
    /// Only the first NewGame fades in over 0.5 s; every later one takes 4 s.
    /// </summary>
    private bool firstTimeRun = true;
    private int counterUntilAd;
    private bool showAd;
    private AppodealController adController;

    private Canvas uiOverlay;
    private AudioSource musicSource;
    private GameObject menu;
    /// <summary>
    /// Time.time up to which playtime has been reported; it advances in whole minutes.
    /// </summary>
    private float lastTimeUpload;
    private Coroutine instructionsFade;

    public virtual void Awake()
    {
        adController = FindObjectOfType<AppodealController>();
        menu = GameObject.FindGameObjectWithTag("Menu");

        uiOverlay = GetComponentInChildren<Canvas>();

        audioController = FindObjectOfType<AudioController>();
        audioController.audioClips.AddRange(gameAudioClips);

        if(adController != null)
            adController.InitializeAds(androidAppKey);

        foreach (var screen in colorizeUIElements)
        {
            screen.color = baseColor;
        }

        // The game starts hidden behind the menu, and ToggleMenu(false) in NewGame reveals these
        // objects again.
        uiOverlay.enabled = false;
        ingameUI.SetActive(false);
        game.SetActive(false);
        cameraController.gameObject.SetActive(false);

        GameObject musicObject = GameObject.FindGameObjectWithTag("Audio");
        musicSource = musicObject.GetComponent<AudioSource>();

        // With an intro clip the source does not loop, so PlayMainMusic can follow the intro with
        // the looping main clip.
        if (introMusicClip != null)
        {
			musicSource.loop = false;
            musicSource.clip = introMusicClip;
		}
        else
        {
			musicSource.loop = true;
            musicSource.clip = musicClip;
        }
    }

    public virtual void AddScore(int amount)
    {
        // Amounts may be negative; Selfiegirl passes its photobomb penalties here.
        score += amount;
        UpdateScore();
    }

    public virtual void SetScore(int value)
    {
        score = value;
        UpdateScore();
    }

    public virtual void UpdateScore()
    {
        // Clamping to [0, score] only lifts negatives: a score of -2 after a penalty becomes 0,
        // while 7 stays 7.
        score = Mathf.Clamp(score, 0, score);
        scoreOutput.text = score.ToString("f0");
    }

    public virtual void NewGame()
    {
        ToggleMenu(false);
        endScreen.SetActive(false);

        if (!isGameRunning)
        {
            isGameRunning = true;

            // The previous round's score is passed to the reward effect before score is zeroed
            // below.
            if(adController.hasBeenRewarded)
            {
                rewardEffect.scoreToSet = score;
                rewardEffect.gameObject.SetActive(true);
            }
            score = 0;
            scoreOutput.text = score.ToString();

            if(firstTimeRun)
            {
                cameraController.StartCoroutine(cameraController.FadeFromColorToClear(Color.black, 0.5f));
                firstTimeRun = false;
            }    
            else
                cameraController.StartCoroutine(cameraController.FadeFromColorToClear(Color.black, 4f));

            adController.HideBanner();

            // Instructions appear at full opacity at each fresh start; a later
            // ToggleInstructions(false) fades them out.
            ToggleInstructions(true, 2f);
        }
    }

    public virtual void EndGame()
    {
        if (isGameRunning)
        {
            isGameRunning = false;

            //Upload Playtime to Playfab
            if (Time.time - lastTimeUpload >= 60f)
            {
                int tempTimeUp = (int)((Time.time - lastTimeUpload)/60);
                PlayFabService.IncreaseGlobalPlaytime(tempTimeUp);
                lastTimeUpload += tempTimeUp * 60f;
            }
            PlayFabService.IncreaseGlobalPlayCount();

            // A reward used this round clears the flag and keeps the button off; otherwise the
            // button is offered only while a rewarded video is loaded.
            if (adController.hasBeenRewarded)
            {
                ToggleRewardedVideoButton(false);
                adController.hasBeenRewarded = false;
            }
            else
            {
                if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
                {
                    ToggleRewardedVideoButton(true);
                }
                else
                {
                    ToggleRewardedVideoButton(false);
                }
            }

            ingameUI.SetActive(false);
            endScreen.SetActive(true);

            // A coroutine can't start on an inactive object, so in that case the fader is set to
            // black at once.
            if(cameraController.gameObject.activeSelf)
                cameraController.StartCoroutine(cameraController.FadeFromClearToColor(Color.black, 4f));
            else
                cameraController.screenFader.color = Color.black;
            
            if(!showAd)
            {
                counterUntilAd++;

                if(counterUntilAd > roundsUntilAd - 1)
                {
                    counterUntilAd = 0;
                    showAd = true;
                }    
            }
            else
            {
                //Appodeal
                if(!PlayFabService.isLoggedInWithAccount)
                {
                    adController.ShowInterstitital();
                    showAd = false;
                }
            }

            currentScoreOutput.text = score.ToString();

            if (menu.GetComponentInChildren<MenuScreen>() != null)
                menu.GetComponentInChildren<MenuScreen>().highscore = score;

            if(!PlayFabService.isLoggedInWithAccount)
                adController.ShowBanner(true, false);
        }
    }

    public void ToggleRewardedVideoButton(bool activate)
	{
            if(activate)
		    {
                rewardButton.interactable = true;
                // The button shakes permanently only while it is usable.
                rewardButton.GetComponent<UIShake>().animatePermanently = true;
            }
            else
		    {
                rewardButton.interactable = false;
                rewardButton.GetComponent<UIShake>().animatePermanently = false;
            }
	}

    public void ToggleMenu(bool menuOn)
    {
        // Every game-side object is shown exactly when the menu is hidden, and the banner is
        // hidden either way.
        uiOverlay.enabled = !menuOn;
        game.SetActive(!menuOn);
        ingameUI.SetActive(!menuOn);
        cameraController.gameObject.SetActive(!menuOn);

        if (adController != null)
            adController.HideBanner();

        if (menu != null)
            menu.SetActive(menuOn);
        if (menuSpecifics != null)
            menuSpecifics.SetActive(menuOn);

        inMenu = menuOn;
    }

    public void ShowRewardedVideo()
    {
        adController.ShowRewardedVideo();
    }

    public void RewardedVideoFailed()
    {
        rewardedVideoFailedScreen.SetActive(true);
    }

    public void PlayMusic(bool play)
    {
        if(play && musicSource.clip != null)
        {
            // The intro clip is still assigned only until PlayMainMusic swaps it, so this branch
            // plays the intro first; once the main clip is set, Play resumes it in its loop.
            if(musicSource.clip == introMusicClip)
            {
                StartCoroutine("PlayMainMusic");
            }
            else
            {
                musicSource.Play();
            }
        }
        else
        {
            // Stopping by name matches the coroutine that was started by that name, so this also
            // cancels a pending switch to the main clip.
            StopCoroutine("PlayMainMusic");
            musicSource.Stop();
        }
    }

    IEnumerator PlayMainMusic()
    {
        musicSource.clip = introMusicClip;
        musicSource.Play();
        // Waits for the intro's length in scaled time before switching to the looping main clip.
        yield return new WaitForSeconds(musicSource.clip.length);

        musicSource.clip = musicClip;
        musicSource.Play();
        musicSource.loop = true;
    }

    public void ToggleInstructions(bool showInstructions, float speed = 2f)
    {
        if(instructions != null)
        {
            // An earlier fade is stopped, so it can't hide what is shown now.
            if(instructionsFade != null)
                StopCoroutine(instructionsFade);
            if(showInstructions)
            {
                instructions.alpha = 1f;
            }
            else
            {
                // Only hiding fades; showing sets full opacity at once.
                instructionsFade = StartCoroutine(FadeInstructions(0f, speed));
            }
        }
    }

    IEnumerator FadeInstructions(float fadeValue, float speed)
    {
        // MoveTowards lands exactly on the target, so the loop ends; at speed 2, a fade from 1 to
        // 0 takes 0.5 s.
        while(instructions.alpha != fadeValue)
        {
            float newAlpha = Mathf.MoveTowards(instructions.alpha, fadeValue, Time.deltaTime * speed);
            instructions.alpha = newAlpha;
            yield return null;
        }
        instructions.alpha = fadeValue;
    }
}
