/*
 * Keeps GridLayoutGroup cells square and sized to fill the width, recalculating at Start and on
 * every RectTransform resize, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class DynamicCellSize : MonoBehaviour {
	private GridLayoutGroup gridLayoutGroup;
	private RectTransform rect;
	private float cellSize;

	// Use this for initialization
	void Start () {
		gridLayoutGroup = GetComponent<GridLayoutGroup> ();
		rect = GetComponent<RectTransform> ();

		ChangeCellsize ();
	}

	void OnRectTransformDimensionsChange()
	{
		ChangeCellsize ();
	}

	void ChangeCellsize()
	{
		if (gridLayoutGroup != null && rect != null) {
			// Width split by constraintCount minus horizontal spacing: width 300, count 3, spacing
			// 10 gives 300 / 3 - 10 = 90.
			cellSize = Mathf.Abs (rect.rect.width) / gridLayoutGroup.constraintCount - gridLayoutGroup.spacing.x;
			gridLayoutGroup.cellSize = new Vector3 (cellSize, cellSize);
		}
	}
}
