/*
 * Shuffles this object's children once at Start. It repeats childCount times, and each time moves
 * the current first child to a random sibling index from 0 to childCount - 1.
 */
using UnityEngine;

public class RandomLayoutSorting : MonoBehaviour {
    private int currentIndex;
    // Use this for initialization
    void Start () {
        SortChildren();
	}

    private void SortChildren() {
        for (var i = 0; i < transform.childCount; i++) {
            currentIndex = UnityEngine.Random.Range(0, transform.childCount);
            transform.GetChild(0).SetSiblingIndex(currentIndex);
        }
    }
}
