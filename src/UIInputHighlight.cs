/*
 * Tints the InputField's background image with a highlight colour, and on Reset sets it back to
 * the field's normal colour, which is recorded on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInputHighlight : MonoBehaviour {

    InputField inputField;
    Color mainColor;

    private void Awake()
    {
        inputField = GetComponent<InputField>();
        mainColor = inputField.colors.normalColor;
    }

    public void Reset()
    {
        inputField.image.color = mainColor;
    }

    public void Highlight(Color color)
    {
        inputField.image.color = color;
    }
}
