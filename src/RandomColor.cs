/*
 * Gives the object a random colour at Start by picking hue, saturation and brightness uniformly
 * within the configured ranges and converting them through HSBColor. Objects without a Renderer
 * are left unchanged.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour {

    public Vector2 hueRange = new Vector2(0, 1);
    public Vector2 saturationRange = new Vector2(0.75f, 1);
    public Vector2 brightnessRange = new Vector2(1, 1);

    Renderer myRenderer;
    Color newColor;

    void Start () {
        var hue = Random.Range(hueRange.x, hueRange.y);
        var sat = Random.Range(saturationRange.x, saturationRange.y);
        var bri = Random.Range(brightnessRange.x, brightnessRange.y);

        newColor = HSBColor.ToColor (new HSBColor (hue, sat, bri));
        myRenderer = GetComponent<Renderer> ();

        if (myRenderer != null) {
            myRenderer.material.color = newColor;
        }
    }
}
