/*
 * Keeps this transform below fixPoint along fixPoint's local down axis, at the current distance
 * between fixPoint and focusBone.
 */
using UnityEngine;

public class XTarget : MonoBehaviour
{
public Transform fixPoint;
public Transform focusBone;
	float dist;

	// Update is called once per frame
	void Update ()
	{
		dist = Vector3.Distance (fixPoint.position, focusBone.position);
		transform.position = fixPoint.position - fixPoint.rotation * Vector3.up * dist;
	}
}
