/*
 * Validates and submits the account login form through PlayFabService and shows the outcome.
 * CheckLogin clears earlier errors, highlights every empty field and stops with a warning, or
 * otherwise starts the login. OnFinishLogin then either shows the error or switches to the logout
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class LoginToAccount : MonoBehaviour {
	public InputField userNameInput;
	public InputField passwordInput;
	public Text loggedInUserOutput;
	public Button loginButton;
	public GameObject logoutScreen;
	public GameObject loginScreen;

	public Text warning;
	public Color failedColor;
	private bool loginFailed;

	#region Login/Logout with Account
	public void CheckLogin () {
		Reset();

		// Both checks run before returning, so both fields are highlighted when both are empty.
		// Only an exactly empty string counts as missing.
		if (passwordInput.text == string.Empty) {
			passwordInput.GetComponent<UIInputHighlight>().Highlight(failedColor);
			loginFailed = true;
		}

		if (userNameInput.text == string.Empty) {
			userNameInput.GetComponent<UIInputHighlight>().Highlight(failedColor);
			loginFailed = true;
		}

		if (loginFailed) {
			warning.text = "Please provide all information.";
			return;
		}

		Login(userNameInput.text, passwordInput.text);
	}

    private void Login(string username, string password) {
        PlayFabService.LoginWithAccount(username, password, OnFinishLogin);
    }

    private void Update() {
        // Keeps the button disabled while a login is in flight, so no second request can start.
        if (PlayFabService.tryingToLogIn) {
            loginButton.interactable = false;
        }
        else {
            loginButton.interactable = true;
        }
    }

    private void OnFinishLogin(string playfabID, string error) {
        Debug.Log("Finished Login");

        // An empty PlayFab ID marks failure; the service's error text is shown with a period
        // added, or a generic message if none came.
        if (string.IsNullOrEmpty(playfabID)) {
                if (!string.IsNullOrEmpty(error)) {
                    warning.text = error + ".";
                }
                else {
                    warning.text = "Login failed. Please try again later.";
                }
        } 
        else {
            logoutScreen.SetActive(true);
            loginScreen.SetActive(false);

        }
    }
    #endregion

    private void Reset () {
		loginFailed = false;
		userNameInput.GetComponent<UIInputHighlight>().Reset();
		passwordInput.GetComponent<UIInputHighlight>().Reset();
		warning.text = string.Empty;
	}
}
