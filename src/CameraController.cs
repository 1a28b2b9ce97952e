using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Sits on the game camera. Fades the screen fader image over the view and puts the camera back
/// where it started.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Image screenFader;

    [HideInInspector] public Camera myCamera;
    [HideInInspector] public Vector3 initPos;

    private Quaternion initRot;

    void Awake()
    {
        myCamera = GetComponent<Camera>();
        initPos = transform.position;
        initRot = transform.rotation;
    }

    public IEnumerator FadeFromColorToClear(Color color, float duration)
    {
        return Fade(color, Color.clear, duration);
    }

    public IEnumerator FadeFromClearToColor(Color color, float duration)
    {
        return Fade(Color.clear, color, duration);
    }

    IEnumerator Fade(Color from, Color to, float duration)
    {
        float time = 0f;
        while (time < duration)
        {
            screenFader.color = Color.Lerp(from, to, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        screenFader.color = to;
    }

    public void Reset()
    {
        transform.position = initPos;
        transform.rotation = initRot;
    }
}
