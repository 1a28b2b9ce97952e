/*
 * Flips the global AudioListener pause to silence or resume all audio, and swaps the button's
 * image to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleAudio : MonoBehaviour
{
    public UIToggleImage toggleButton;

	public void ToggleAudiolistener()
	{
		if(AudioListener.pause)
		{
            AudioListener.pause = false;
		}
		else
		{
            AudioListener.pause = true;
		}

        toggleButton.ToggleImage();
    }
}
