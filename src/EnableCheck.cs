using UnityEngine;

/// <summary>
/// Logs when the object is enabled and disabled, with activeSelf on disable.
/// </summary>
public class EnableCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable () {
		Debug.Log ("An");
	}

	void OnDisable () {
		Debug.Log ("Aus " + gameObject.activeSelf);
	}
	// Update is called once per frame
	void Update () {
	}
}
