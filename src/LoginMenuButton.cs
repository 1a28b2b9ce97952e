/*
 * Every frame, sets the button image to the logged-in or the log-in sprite, depending on whether
 * PlayFabService reports an account login.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMenuButton : MonoBehaviour {
    public Sprite loggedInIcon;
    public Sprite logInIcon;

    private Image myImage;

    private void Awake() {
        myImage = GetComponent<Button>().image;
    }

    private void Update() {
        if (PlayFabService.isLoggedInWithAccount) {
            myImage.sprite = loggedInIcon;
        }
        else {
            myImage.sprite = logInIcon;
        }
    }
}
