/*
 * Every frame shows one login state: the loading panel while PlayFabService is logging in,
 * otherwise the logout panel when an account is logged in and the login panel when not.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginScreen : MonoBehaviour {
    public Text loggedInUserOutput;

	public GameObject loginScreen;
	public GameObject logoutScreen;
	public GameObject loadingScreen;

    private void Update() {
        if (PlayFabService.tryingToLogIn) {
            loadingScreen.SetActive(true);
            loginScreen.SetActive(false);
            logoutScreen.SetActive(false);
        }
        else {
            if (PlayFabService.isLoggedInWithAccount) {
                loginScreen.SetActive(false);
                logoutScreen.SetActive(true);
            }
            else {
                loginScreen.SetActive(true);
                logoutScreen.SetActive(false);
            }
            loadingScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Switches panels at once rather than waiting for the next Update to see the logged-out state.
    /// </summary>
    public void Logout () {
        PlayFabService.Logout();
        loginScreen.SetActive(true);
        logoutScreen.SetActive(false);
    }
}
