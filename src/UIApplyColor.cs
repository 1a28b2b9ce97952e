/*
 * On Awake, tints this object's Image with the base colour of a Subgame found in the scene, when
 * both exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIApplyColor : MonoBehaviour {
    private Subgame subgame;
    private Image image;

    void Awake()
    {
        subgame = FindObjectOfType<Subgame>();
        image = GetComponent<Image>();

        if (subgame != null && image != null)
            image.color = subgame.baseColor;
    }
}
