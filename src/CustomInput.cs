/*
 * Turns mouse, Jump-button and on-screen button presses into messages that BroadcastMessage sends
 * to the assigned player and its children, using method names set in the inspector. Holding the
 * left mouse button off the UI sends onScreenInput with true every frame, and releasing it sends
 * false. Right click or the first button sends onFirstAction, and Jump or the second button sends
 * onSecondAction. Keyboard and mouse are only read while enableInput is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// On screen input manager.
/// </summary>
public class CustomInput : MonoBehaviour
{
	public Player player;

	public string onScreenInput;
	public string onFirstAction;
	public string onSecondAction;

	public Button firstActionButton;
	public Button secondActionButton;

	public bool enableInput = false;

	/// <summary>
	/// An empty action name hides its button; otherwise the button calls the same method that the
	/// mouse or Jump path uses.
	/// </summary>
	void Awake()
	{
		// Enable/Disable the first and second action buttons 
		// when there is no action for firstAction or secondAction
		if(onFirstAction == string.Empty && firstActionButton != null)
			firstActionButton.gameObject.SetActive(false);
		else if(firstActionButton != null)
			firstActionButton.onClick.AddListener(()=>OnFirstAction());

		if(onSecondAction == string.Empty && secondActionButton != null)
			secondActionButton.gameObject.SetActive(false);
		else if(secondActionButton != null)
			secondActionButton.onClick.AddListener(()=>OnSecondAction());

		// Enable the player's input right away
		EnableInput(enableInput);
	}

	void Update()
	{
		if(enableInput)
		{
			// The pointer check keeps taps on UI buttons from also counting as on-screen input.
			if(Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject() && onScreenInput != string.Empty && player != null)
				player.BroadcastMessage(onScreenInput, true);
			
			if(Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject() && onScreenInput != string.Empty && player != null)
				player.BroadcastMessage(onScreenInput, false);
	
			if(Input.GetMouseButtonDown(1))
			{
				OnFirstAction();
			}

			if(Input.GetButtonDown("Jump"))
			{
				OnSecondAction();
			}
		}
	}

	public void OnFirstAction()
	{
		if(onFirstAction != string.Empty && player != null)
			player.BroadcastMessage(onFirstAction);
	}

	public void OnSecondAction()
	{
		if(onSecondAction != string.Empty && player != null)
			player.BroadcastMessage(onSecondAction);
	}

	public void EnableInput(bool _enableInput)
	{
		// "OnEnableInput" is broadcast only when the flag actually changes.
		if(enableInput != _enableInput)
		{
			enableInput = _enableInput;
			player.BroadcastMessage("OnEnableInput", _enableInput);
		}
	}
}
