/*
 * Opens the given address through Application.OpenURL, usually in the default browser.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
    #region Public Functions
    public void Open (string url) {
		Application.OpenURL(url);
	}
	#endregion
}
