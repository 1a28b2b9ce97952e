/*
 * On each enable, shows the saved "Username" preference in this Text, or a fixed error text when
 * it is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetUsername : MonoBehaviour {
    private void OnEnable() {
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("Username"))) {
			GetComponent<Text>().text = PlayerPrefs.GetString("Username");
		}
		else {
            GetComponent<Text>().text = "<<Unicorn Error>>";
        }
    }
}
