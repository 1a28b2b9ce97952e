using System;
using UnityEngine;

/// <summary>
/// Saves a 3840x2160 capture on F9 or when the inspector flag is set, but Start removes the
/// component before its first frame.
/// </summary>
public class TakeScreenshot : MonoBehaviour
{
	public bool takeScreenshotNextFrame;	// Editor variable used to trigger screenshot capture

	private int resWidth = 3840;	// Default screenshot resolution
	private int resHeight = 2160;	// Default screenshot resolution

	private void Start()
	{
		Destroy(this);	// remove this script so that nobody can take screenshots in the end product ;)
	}

	/// <summary>
	/// Example: width 3840 and height 2160 give
	/// "&lt;dataPath&gt;/Screenshots/screen_3840x2160_&lt;timestamp&gt;.png".
	/// </summary>
	public static string ScreenShotName(int width, int height)
	{
		return string.Format("{0}/Screenshots/screen_{1}x{2}_{3}.png", 
		                     Application.dataPath, 
		                     width, height, 
		                     DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));	// Return String name for screenshot
	}

	private void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.F9) || takeScreenshotNextFrame)
		{
			// Take and save screenshot
			Application.CaptureScreenshot(ScreenShotName(resWidth, resHeight), 2);

			// reset editor hint
			if (takeScreenshotNextFrame)
			{
				// Cleared after one capture so the flag fires once, not every frame.
				takeScreenshotNextFrame = false;
			}
		}
	}
}
