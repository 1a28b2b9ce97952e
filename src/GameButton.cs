/*
 * Shows a button for another game, loading until OnMinigameHighscore reports its score. OnEnable
 * hides icon, star and warning and disables the button; a score of -1 then reveals the warning,
 * while a score over 100 counts one trophy unlock and shows the star. DoAction launches that game
 * through Android's package manager or opens its store page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameButton : MonoBehaviour
{
    [HideInInspector]
    public string identifier;

    private bool trophyUpgradeUnlocked;


    public bool availableInStore;

    public Image loadingCircle;
    public Image star;

    public Trophy trophy;

    public Text warning;

    private Button myButton;
    private Image icon;

    private void OnEnable()
	{
        if(loadingCircle != null)
            loadingCircle.gameObject.SetActive(true);

        if (icon == null)
            icon = GetComponent<Image>();

        icon.enabled = false;
        // Awake runs before the first OnEnable and sets myButton, so this line relies on that
        // order.
        myButton.enabled = false;

        star.gameObject.SetActive(false);

        if(warning != null)
            warning.gameObject.SetActive(false);
    }

    public void OnMinigameHighscore(int score)
    {
        loadingCircle.gameObject.SetActive(false);

        if (icon != null)
            icon.enabled = true;
        if (myButton != null)
            myButton.enabled = true;

        if(score != -1)
        {

            // The flag stops later reports from adding to the trophy count again; scores 150 then
            // 200 add one.
            if (!trophyUpgradeUnlocked && score > 100)
            {
                trophyUpgradeUnlocked = true;
                trophy.unlockedMinigames++;
            }

            if (trophyUpgradeUnlocked)
                star.gameObject.SetActive(true);
        }
        else
        {
            if (warning != null)
                warning.gameObject.SetActive(true);
        }
    }

	void Awake()
	{
		icon = GetComponent<Image> ();
        myButton = GetComponent<Button>();
        myButton.interactable = availableInStore;
		star.gameObject.SetActive (false);
	}

	public void DoAction()
	{
		// Only a package other than the running app's own bundle is launched.
		if (Application.bundleIdentifier != identifier) 
		{
			bool playstoreShown = false; 

			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject launchIntent = null;
			try{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",identifier);
			}catch(System.Exception e){
				// A failed lookup is handled like an uninstalled game, falling back to the store
				// page.
				playstoreShown = true;
				Debug.LogWarning (e.Message);
			}

			// The package manager gives no intent for a game that is not installed.
			if(playstoreShown || launchIntent == null)
				Application.OpenURL ("market://details?id=" + identifier);
			else
				currentActivity.Call("startActivity",launchIntent);
			
			// Releases the Java-side references held by these proxies.
			unityPlayer.Dispose();
			currentActivity.Dispose();
			packageManager.Dispose();
			if (launchIntent != null)
				launchIntent.Dispose();
		} else {
			Debug.Log ("Game already running");
		}
	}
}
