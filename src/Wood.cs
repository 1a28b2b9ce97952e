using UnityEngine;

/// <summary>
/// Marks the log that the pug drops and the beaver collects.
/// </summary>
public class Wood : MonoBehaviour
{
}
