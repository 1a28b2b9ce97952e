/*
 * Shows either the portrait or the landscape UI root on every enable, according to the orientation
 * in the scene's PlayerSettingsScript, which is looked up once and cached.
 */
using UnityEngine;

public class OrientationUIController : MonoBehaviour {

	public GameObject portraitUI;
	public GameObject landscapeUI;

	private PlayerSettingsScript playerSettings;

	// Use this for initialization
	void OnEnable ()
	{
		if (playerSettings == null) {
			playerSettings = FindObjectOfType<PlayerSettingsScript>();
		}

		if (playerSettings.orientation == PlayerSettingsScript.Orientations.Portrait) {
			portraitUI.SetActive(true);
			landscapeUI.SetActive(false);
		}
		else {
			portraitUI.SetActive(false);
			landscapeUI.SetActive(true);
		}
	}
}
