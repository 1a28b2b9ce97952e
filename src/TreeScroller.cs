using UnityEngine;

/// <summary>
/// Marks the tree prefab that TreeController stacks in its lanes.
/// </summary>
public class TreeScroller : MonoBehaviour
{
}
