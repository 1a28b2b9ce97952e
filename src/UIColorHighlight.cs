/*
 * Flashes a colour on this object's Text and Image, where present, and lets it ease back. Start
 * records the original colours, Highlight sets the new colour at once, and Update moves each
 * colour back toward its original every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorHighlight : MonoBehaviour {

    Color startColor;
    Color startColorText;
    Text text;
    Image image;

    public float speed = 2;

    void Start()
    {
        text = GetComponent<Text>();
        image = GetComponent<Image>();

        if (text != null)
            startColorText = text.color;

        if (image != null)
            startColor = image.color;
    }

    void Update()
    {
        if (image != null && image.color != startColor)
        {
            // Each frame covers speed*deltaTime of the remaining gap, about 3% at 60 fps with
            // speed 2.
            Color colorLerp = Color.Lerp(image.color, startColor, Time.deltaTime * speed);
            image.color = colorLerp;
        }
        if (text != null && text.color != startColorText)
        {
            Color colorLerp = Color.Lerp(text.color, startColorText, Time.deltaTime * speed);
            text.color = colorLerp;
        }
    }
    
    public void Highlight(Color newColor)
    {
        if (text != null)
            text.color = newColor;
        if (image != null)
            image.color = newColor;
    }
}
