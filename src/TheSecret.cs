using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks an object that carries it.
/// </summary>
public class TheSecret : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
