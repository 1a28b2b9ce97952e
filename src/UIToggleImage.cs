using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps its Image between the on and the off sprite, as UIToggle.UpdateImage does.
/// </summary>
public class UIToggleImage : MonoBehaviour
{
    public Sprite onImage;
    public Sprite offImage;

    private Image myImage;

    void Awake()
    {
        myImage = GetComponentInChildren<Image>();
    }

    public void ToggleImage()
    {
        if (myImage.sprite == onImage)
            myImage.sprite = offImage;
        else
            myImage.sprite = onImage;
    }
}
