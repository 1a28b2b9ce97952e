/*
 * On enable, sets every SpriteRenderer on this object and its children to tint.
 */
using UnityEngine;

public class TreeLane : MonoBehaviour 
{
	public Color tint;

	void OnEnable()
	{
		//set trees tint color
		var trees = GetComponentsInChildren<SpriteRenderer>();

		foreach(var tree in trees)
		{
			tree.color = tint;
		}
	}
}
