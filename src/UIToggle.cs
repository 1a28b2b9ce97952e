/*
 * Restores a toggle's state from PlayerPrefs under toggleProperty. A stored 1 turns it on, and
 * anything else, including a missing key, leaves it off. UpdateImage swaps the sprite to match the
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggle : MonoBehaviour {
	public Sprite onImage;
	public Sprite offImage;
	public string toggleProperty;

	private Image myImage;
	private Toggle myToggle;
	void Awake() {
		myImage = GetComponentInChildren<Image>();
		myToggle = GetComponent<Toggle>();

		int result = PlayerPrefs.GetInt (toggleProperty);
		myToggle.isOn =  result == 1 ? true : false;
	}

	public void UpdateImage() {
		if (myToggle.isOn) {
			myImage.sprite = onImage;
		} else {
			myImage.sprite = offImage;
		}
	}
}
