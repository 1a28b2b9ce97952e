/*
 * Writes the given string into the InputField attached to this same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepTextInInputField : MonoBehaviour
{
    public void KeepText(string text)
	{
        GetComponent<InputField>().text = text;
	}
}
