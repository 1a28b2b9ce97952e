/*
 * Starts the PlayFab service, then checks each frame until it is ready and sends one set of global
 * score, playtime and play-count increases.
 */
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabExample : MonoBehaviour
{
	private bool didStuff;

	private void Start()
	{
		PlayFabService.Initialize();
	}

	private void Update()
	{
		if (!didStuff && PlayFabService.isReady)
		{
			// Set first so that later frames skip the increases.
			didStuff = true;
			PlayFabService.IncreaseGlobalScore(100);
			PlayFabService.IncreaseGlobalPlaytime(3);
			PlayFabService.IncreaseGlobalPlayCount();
		}
	}

	private void OnHelloWorldResult(RunCloudScriptResult result)
	{
		// A null result is logged as an error.
		if (result == null)
		{
			Debug.Log("There was an error running helloWorld");
		}
		else
		{
			Debug.Log("helloWorld returned:" + result.ResultsEncoded);
		}
	}
}
