/*
 * Holds one game's player settings (product name, identifier, version, screen orientation) and its
 * Android and iOS icon textures. Other scripts read orientation to pick the portrait or landscape
 * UI, and GetUserData compares identifier with each minigame button. ApplySettings wires this
 * object's Subgame into the scene's MenuScreen.
 */
using UnityEngine;

public class PlayerSettingsScript : MonoBehaviour {
	public enum Orientations { Portrait, Landscape };

	public string productName;

	public string identifier;

	public string version = "1.0.0";

	public Orientations orientation;

	public Texture2D android_192x192;
	public Texture2D android_144x144;
	public Texture2D android_96x96;
	public Texture2D android_72x72;
	public Texture2D android_48x48;
	public Texture2D android_36x36;

	public Texture2D iOS_180x180;
	public Texture2D iOS_152x152;
	public Texture2D iOS_144x144;
	public Texture2D iOS_120x120;
	public Texture2D iOS_114x114;
	public Texture2D iOS_76x76;
	public Texture2D iOS_72x72;
	public Texture2D iOS_57x57;

    private Subgame subgame;

    private MenuScreen menuScreen;

    private System.Collections.Generic.List<Texture2D> androidIcons = new System.Collections.Generic.List<Texture2D>();
	private System.Collections.Generic.List<Texture2D> iOSIcons = new System.Collections.Generic.List<Texture2D>();
	private System.Collections.Generic.List<Texture2D> defaultIcon = new System.Collections.Generic.List<Texture2D>();

	/// <summary>
	/// MenuScreen.Awake dereferences subgame without a check, so this assignment has to happen
	/// before it for the menu to start.
	/// </summary>
	public void ApplySettings () {

		menuScreen = FindObjectOfType<MenuScreen>();

		subgame = GetComponent<Subgame>();
		menuScreen.subgame = subgame;
	}

	#region Icons
	/// <summary>
	/// Rebuilds the icon lists from scratch, largest size first, so repeated calls add no
	/// duplicates. The default icon is the 192x192 Android one.
	/// </summary>
	private void PackIcons () {
		androidIcons.Clear();
		iOSIcons.Clear();
		defaultIcon.Clear();

		androidIcons.Add(android_192x192);
		androidIcons.Add(android_144x144);
		androidIcons.Add(android_96x96);
		androidIcons.Add(android_72x72);
		androidIcons.Add(android_48x48);
		androidIcons.Add(android_36x36);

		iOSIcons.Add(iOS_180x180);
		iOSIcons.Add(iOS_152x152);
		iOSIcons.Add(iOS_144x144);
		iOSIcons.Add(iOS_120x120);
		iOSIcons.Add(iOS_114x114);
		iOSIcons.Add(iOS_76x76);
		iOSIcons.Add(iOS_72x72);
		iOSIcons.Add(iOS_57x57);

		defaultIcon.Add(android_192x192);
	}

	#endregion
}
