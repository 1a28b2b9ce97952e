using UnityEngine;

public class MobileDeviceInput : MonoBehaviour {
	[HideInInspector]
	public GameObject currentOpenMenu;

	#region UnityFunctions
	private MenuScreen menu;
	private GameObject menuContainer;

	private void Awake () {
		menu = FindObjectOfType<MenuScreen>();
		menuContainer = GameObject.FindGameObjectWithTag("Menu");
	}

	/// <summary>
	/// Back key: opens the menu when it is hidden. Otherwise it closes the registered submenu, and
	/// with no registered submenu open it quits.
	/// </summary>
	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!menuContainer.gameObject.activeSelf) {
                menu.subgame.ToggleMenu(true);
			}
			else if (currentOpenMenu != null && currentOpenMenu.activeSelf) {
                menu.subgame.ToggleMenu(true);
                currentOpenMenu.SetActive(false);
				currentOpenMenu = null;
			}
			else {
				currentOpenMenu = null;
				Application.Quit();
			}
		}
	}
	#endregion

	/// <summary>
	/// Submenus register here so the back key can close them.
	/// </summary>
	public void RegisterMenu (GameObject menu) {
		currentOpenMenu = menu;
	}
}
