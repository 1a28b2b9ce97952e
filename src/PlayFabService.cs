/*
 * Keeps one static PlayFab session for the game and wraps the client API calls it uses. Login
 * starts from Initialize: a username and encrypted password saved in PlayerPrefs are tried first,
 * and if they are absent or rejected the device's unique identifier is used as a custom ID,
 * creating an account if needed. Assigning a non-empty player id fetches the Cloud Script URL,
 * whose success makes isReady true and runs a once-per-install global user count. Cloud script
 * calls and user data writes do nothing until isReady. Account creation and login report back
 * through an (id, error) callback, with error text split into words.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using System.ComponentModel;
using System;
using CryptoLib;
using System.Text.RegularExpressions;

public static class PlayFabService {

	public delegate void CloudScriptResult(RunCloudScriptResult result);

	private static Crypto crypto = new Crypto();

	private static string titleId = "YOUR_PLAYFAB_TITLE_ID";

	static string _playFabId;
	/// <summary>
	/// Reading this while it is empty starts a login, unless one is running, but still returns the
	/// empty value because login finishes asynchronously. Any non-empty assignment refetches the
	/// Cloud Script URL, which is how a successful login leads to readiness.
	/// </summary>
	static private string playFabId {
		get { 
			if(string.IsNullOrEmpty(_playFabId)) {
				TryLogin();
			}
			return _playFabId; 
		}
		set { 
			_playFabId = value; 
			if(!string.IsNullOrEmpty (_playFabId)) {
				GetCloudScriptURL();
			}
		}
	}
	static private string customID {
		get {return SystemInfo.deviceUniqueIdentifier;}
	}

	static public bool isLoggedInWithAccount;

	static private bool gotCloudScriptURL = false;
	/// <summary>
	/// True only when a player id is set and the Cloud Script URL request has succeeded. Because it
	/// reads playFabId, checking it can itself start a login.
	/// </summary>
	static public bool isReady {
		get {
			if(string.IsNullOrEmpty(playFabId) || !gotCloudScriptURL) {
				return false;
			}else {
				return true;
			}
		}
	}

	static private string _AppName = null;

	/// <summary>
	/// Stops TryLogin from starting a second attempt while one is in flight. Both login paths clear
	/// it in their success and error callbacks.
	/// </summary>
	static public bool tryingToLogIn = false;
	static private bool tryingToCallAddGlobalUser = false;

	public static void Initialize() {
		PlayFabSettings.TitleId = titleId;
		TryLogin();
	}

	/// <summary>
	/// Returns at once if a login is running. If either saved credential is empty, it falls back to
	/// the device custom-ID login.
	/// </summary>
	static void TryLogin() {
		if(tryingToLogIn) {return;}
		isLoggedInWithAccount = false;

		string username = PlayerPrefs.GetString("Username");
		string password = PlayerPrefs.GetString("Password");
		if(string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
			Login();
		}else {
			// try to log in with player prefs detail
			LoginWithAccount(username,crypto.Decrypt(password),OnPlayerPrefsLogin);
		}
	}

	/// <summary>
	/// An empty id means the saved credentials were rejected, so it falls back to the device login.
	/// The error text is ignored.
	/// </summary>
	private static void OnPlayerPrefsLogin(string playfabID, string error) {
		if(string.IsNullOrEmpty(playfabID)) {
			Login();
		}
	}

	/// <summary>
	/// Assigning null to playFabId does not trigger a URL fetch. The saved credentials are removed,
	/// so the following Login brings the player back to the device account.
	/// </summary>
	public static void Logout() {
		
		playFabId = null;
		isLoggedInWithAccount = false;
		gotCloudScriptURL = false;
		PlayerPrefs.DeleteKey("Username");
		PlayerPrefs.DeleteKey("Password");
		
		Login ();
	}

	private static void SetupPushNotifications() {
		Debug.Log("Trying to set up push notifications");

		PlayFab.PlayFabGoogleCloudMessaging._RegistrationReadyCallback += OnGCMServiceReady;
		PlayFab.PlayFabGoogleCloudMessaging._RegistrationCallback += OnGCMRegistration;
		//Put your GCM project number here
		PlayFab.PlayFabAndroidPlugin.Init("YOUR_GCM_PROJECT_NUMBER");     
	}
	
	private static void OnGCMServiceReady(bool status) {
		Debug.Log("GCM ready:" + status);
		PlayFab.PlayFabGoogleCloudMessaging.GetToken();
	}

	/// <summary>
	/// Only a non-empty token is sent for push registration. A failed registration is logged as a
	/// warning and is not retried.
	/// </summary>
	static void OnGCMRegistration(string token, string error) {
		Debug.Log("OnGCMRegistration. Token:" + token);
		if(!string.IsNullOrEmpty(error))Debug.Log("Error:" + error);
		if(!string.IsNullOrEmpty(token)) {
			Debug.Log ("GCM Init Success");
		
			var request = new AndroidDevicePushNotificationRegistrationRequest()
			{ 
				DeviceToken = token,
					SendPushNotificationConfirmation = true, 
					ConfirmationMessege = "Thanks for playing!"
			};
			PlayFabClientAPI.AndroidDevicePushNotificationRegistration(request, null, pushError => { 
				Debug.LogWarning(pushError.ErrorMessage); 
			}, null);
		}else {
			Debug.Log ("Push Token was null or empty: ");
		}
	}
	
	/// <summary>
	/// Setting playFabId to empty does not fetch the URL, but it keeps isReady false until the
	/// result arrives. CreateAccount = true means the first login on a device creates its account.
	/// </summary>
	static void Login() {
		tryingToLogIn = true;
		playFabId = string.Empty;
		var request = new LoginWithCustomIDRequest {TitleId = titleId, CreateAccount = true, CustomId=customID};		
		PlayFabClientAPI.LoginWithCustomID(request, result => {
			playFabId = result.PlayFabId;
			tryingToLogIn = false;
		}, 
		error => {
			Debug.Log("Error logging in player with custom ID:");
			if(error.ErrorDetails != null)
				foreach (var kv in error.ErrorDetails)
			{
				Debug.Log(kv.Key);
				foreach (var value in kv.Value)
					Debug.Log(value);
			}
			Debug.Log(error.Error);
			Debug.Log(error.ErrorMessage);
			tryingToLogIn = false;
		});
	}

	/// <summary>
	/// The flag is reset before the request so isReady stays false while it runs. On failure it
	/// stays false, and nothing here retries.
	/// </summary>
	static void GetCloudScriptURL() {
		gotCloudScriptURL = false;
		var request = new GetCloudScriptUrlRequest() {
			Testing = false
		};
		PlayFabClientAPI.GetCloudScriptUrl(request, result => {
			gotCloudScriptURL = true;
			IncreaseGlobalUserCount();
		}, error => {Debug.Log("Failed to retrieve Cloud Script URL");});
	}

	/// <summary>
	/// Keeps the text after the last dot. For "com.studio.puzzle", the last dot is at index 10, so
	/// Remove(0, 11) leaves "puzzle". Without a dot, or with a dot only at index 0, the input is
	/// returned unchanged.
	/// </summary>
	static string GetGameNameFromIdentifier(string identifier) {
		int index = identifier.LastIndexOf(".");
		if(index > 0) {
			index += 1;
			identifier = identifier.Remove(0,index);
		}

		return identifier;
	}

	/// <summary>
	/// Computed from the bundle identifier on first use and cached afterwards.
	/// </summary>
	static string AppName {
		get {
			if(string.IsNullOrEmpty(_AppName)) {
				_AppName = GetGameNameFromIdentifier(Application.bundleIdentifier);
				Debug.Log ("AppName:" + _AppName);
			}
			return _AppName;
		}
	}

	/// <summary>
	/// When not ready, the call is dropped and onResult is never invoked. Otherwise appName is
	/// added to the params, and onResult receives null on error, so null means failure.
	/// </summary>
	static public void RunCloudScript(string inFunctionname, object inParams=null, CloudScriptResult onResult=null) {
		if(!isReady) {return;}

		if(inParams != null) {
			inParams = inParams.AddProperty("appName",AppName);
		}else {
			inParams = new {appName=AppName};
		}
		var request = new RunCloudScriptRequest {
			ActionId = inFunctionname, Params = inParams // Actions and function have the same name in this example, but they don't have to be
		};
		PlayFabClientAPI.RunCloudScript(request, result => {
			if(onResult != null) {
				onResult(result);
			}
		}, error => {
			Debug.Log("Error running " + inFunctionname + " in Cloud Script:");
			Debug.Log(error.ErrorMessage);
			if(onResult != null) {
				onResult(null);
			}
		});
	}

	/// <summary>
	/// Copies the object's properties into a new dictionary and then sets the named entry,
	/// replacing any existing value. For example, new {score = 5} becomes {score: 5, appName: ...}.
	/// </summary>
	public static IDictionary<string, object> AddProperty(this object obj, string name, object value)
	{
		IDictionary<string, object> dict = ToDictionary(obj);
		if(dict.ContainsKey(name))
			dict[name] = value;
		else
			dict.Add(name, value);
		return dict;
	}
	
	private static IDictionary<string, object> ToDictionary(this object obj)
	{
		IDictionary<string, object> expando = new Dictionary<string, object>();
		
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
		foreach (PropertyDescriptor property in properties)
		{
			expando.Add(property.Name, property.GetValue(obj));
		}
		
		return expando;
	}

	/// <summary>
	/// Runs after every successful URL fetch, so two guards limit it. The PlayerPrefs flag skips it
	/// once it has succeeded on this install, and the in-flight flag prevents duplicate calls.
	/// </summary>
	static void IncreaseGlobalUserCount() {
		if(tryingToCallAddGlobalUser) {return;}
		if(PlayerPrefs.GetInt("playfab_addGlobalUser") != 0) {return;}
		tryingToCallAddGlobalUser = true;
		RunCloudScript("increaseGlobalUserCount",null,OnIncreaseGlobalUserResult);
	}

	/// <summary>
	/// Only a non-null result marks the install as counted. After a failure, the call is attempted
	/// again on the next URL fetch.
	/// </summary>
	static void OnIncreaseGlobalUserResult(RunCloudScriptResult result) {
		if (result != null) {
			PlayerPrefs.SetInt("playfab_addGlobalUser",1);
		}
		tryingToCallAddGlobalUser = false;
	}

	static public void IncreaseGlobalPlayCount() {
		RunCloudScript("increaseGlobalPlayCount");
	}

	static public void IncreaseGlobalScore(int inScore) {
		var request = new {
			score = inScore
		};
		RunCloudScript("increaseGlobalScore",request);
	}

	/// <summary>
	/// Zero or negative minutes are not sent.
	/// </summary>
	static public void IncreaseGlobalPlaytime(int inMinutes) {
		if(inMinutes <= 0) {return;}
		var request = new {
			minutes = inMinutes
		};
		RunCloudScript("increaseGlobalPlaytime",request);
	}

	static void _UpdateUserData(Dictionary<string,string> inData) {
		if(!isReady) {return;}
		var request = new UpdateUserDataRequest {
			Data = inData
		};
		PlayFabClientAPI.UpdateUserData(request, result => {Debug.Log ("Updated user data");}, error => {
			Debug.LogError (error.ErrorMessage);
		});
	}

	/// <summary>
	/// The key is the app name plus "_highscore", for example "puzzle_highscore". The score is
	/// stored as a string, and nothing is sent when not ready.
	/// </summary>
	static public void SetUserHighscore(int score) {
		string key = AppName + "_highscore";
		var request = new Dictionary<string,string>{{key,score+""}};
		_UpdateUserData(request);
	}

	/// <summary>
	/// The identifier is reduced the same way AppName is, so another bundle's score key can be
	/// read. The callback gets -1 for a missing key or an error, and is not called at all when not
	/// ready.
	/// </summary>
	static public void GetUserHighscore(string identifier, System.Action<int> callback) {
		if(!isReady) {return;}
		identifier = GetGameNameFromIdentifier(identifier);
		identifier += "_highscore";
		Debug.Log (identifier);
		var fields = new List<string>() {identifier};
		var request = new GetUserDataRequest {
			Keys = fields
		};
		PlayFabClientAPI.GetUserData(request, result => {
			if(result.Data.ContainsKey(identifier)) {
				callback.Invoke(int.Parse(result.Data[identifier].Value));
			}else {
				callback.Invoke(-1);
			}
			foreach(KeyValuePair<string,UserDataRecord> entry in result.Data) {
				Debug.Log (entry.Key);
			}
		}, error => {
			callback.Invoke(-1);
			Debug.Log (error.ErrorMessage);
		});
	}

	/// <summary>
	/// Has no isReady check. It flattens each record to its string value and passes null to the
	/// callback on error.
	/// </summary>
	public static void GetUserData(List<string> fields, System.Action<Dictionary<string,string>> callback) {
		var request = new GetUserDataRequest {
			Keys = fields
		};
		PlayFabClientAPI.GetUserData(request, result => {
			Dictionary<string,string> data = new Dictionary<string, string>();
			foreach(KeyValuePair<string,UserDataRecord> entry in result.Data) {
				data.Add (entry.Key, entry.Value.Value);
			}
			callback(data);
		}, error => {
			callback(null);
			Debug.Log (error.ErrorMessage);
		});
	}

	/// <summary>
	/// Tries to attach credentials to the currently logged-in device account and then logs in with
	/// them. Error code 1011 leads to registering a separate account instead, and any other error
	/// still attempts a login with the given credentials.
	/// </summary>
	static public void CreateAccount(string username, string password, string email, System.Action<string,string> onFinish) {
		var request = new AddUsernamePasswordRequest{
			Username = username,
			Password = password,
			Email = email
		};
		PlayFabClientAPI.AddUsernamePassword(request, result => {
			Debug.Log ("Added credentials to " + customID + " : " + result.Username);	
			LoginWithAccount(username,password,onFinish);
		}, error => {
			Debug.LogWarning (error.ErrorMessage);
			if((int)error.Error == 1011) {
				CreateNewAccount(username,password,email, onFinish);
			}else {
				LoginWithAccount(username,password,onFinish);
			}
		});	
	}

	/// <summary>
	/// On failure it reports a null id, while LoginWithAccount reports an empty string. Callers
	/// should therefore test the id with IsNullOrEmpty.
	/// </summary>
	private static void CreateNewAccount(string username, string password, string email, System.Action<string,string> onFinish) {
		var request = new RegisterPlayFabUserRequest {
			TitleId = PlayFabSettings.TitleId, 
			Username = username, 
			Email = email, 
			Password = password,
			RequireBothUsernameAndEmail = true
		};
		PlayFabClientAPI.RegisterPlayFabUser(request, result => {
			LoginWithAccount(username,password,onFinish);
		}, error => {
			Debug.LogWarning((error.Error) + " - " + error.ErrorMessage);
			onFinish(null, SplitString(error.ErrorMessage));						            
		});
	}

	/// <summary>
	/// On success it saves the username and encrypted password for TryLogin to reuse. Assigning
	/// playFabId refetches the Cloud Script URL. On failure, the current playFabId is left
	/// unchanged.
	/// </summary>
	static public void LoginWithAccount(string username, string password, System.Action<string,string> onFinish) {
		tryingToLogIn = true;
		var request = new LoginWithPlayFabRequest{Username=username, Password=password, TitleId=PlayFabSettings.TitleId};
		PlayFabClientAPI.LoginWithPlayFab(request, result => {
			Debug.Log ("PF Session Ticket received");
			Debug.Log ("Got PlayFabID: " + result.PlayFabId);
			playFabId = result.PlayFabId;
			if(result.NewlyCreated) {
				Debug.Log ("(new account)");
			}else {
				Debug.Log ("(existing account)");
			}
			PlayerPrefs.SetString("Username", username);
			PlayerPrefs.SetString("Password", crypto.Encrypt(password));
			isLoggedInWithAccount = true;
			tryingToLogIn = false;
			onFinish(result.PlayFabId,string.Empty);
		}, error => {
			tryingToLogIn = false;
			Debug.LogError (error.ErrorMessage);
			onFinish(string.Empty, SplitString(error.ErrorMessage));
		});
	}

	/// <summary>
	/// Inserts spaces at word boundaries in the error text. "InvalidUsernameOrPassword" becomes
	/// "Invalid Username Or Password", "HTTPError" becomes "HTTP Error", and "Error404" becomes
	/// "Error 404".
	/// </summary>
	private static string SplitString(string input) {
		Regex r = new Regex("(?<=[A-Z])(?=[A-Z][a-z])|(?<=[^A-Z])(?=[A-Z])|(?<=[A-Za-z])(?=[^A-Za-z])");
		input = r.Replace(input, " ");
		return input;
	}
}
