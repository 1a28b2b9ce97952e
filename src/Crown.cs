using UnityEngine;

/// <summary>
/// The trophy prefab's script: the parts that Socket shows one per trophy level.
/// </summary>
public class Crown : MonoBehaviour
{
    public GameObject[] trophyGFXLevels;
}
