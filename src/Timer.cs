/*
 * Counts down from maxTime while started, showing the time left as a radial fill on an Image and
 * as whole seconds on a Text on the same object, where either exists. StartStop pauses or resumes
 * the count, and Reset refills it without changing whether it runs. Counting stops once
 * currentTime is no longer positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public float maxTime;
    [HideInInspector] public float currentTime;
    public float speedMultiplier = 1f;
    private bool startTimer;

    private Image visuals;
    private Text textOutput;

    void Start()
    {
        if (GetComponent<Image>())
            visuals = GetComponent<Image>();
        if (GetComponent<Text>())
            textOutput = GetComponent<Text>();

        if (visuals)
        {
            visuals.type = Image.Type.Filled;
            visuals.fillMethod = Image.FillMethod.Radial360;
            visuals.fillOrigin = (int)Image.Origin360.Top;
            visuals.fillClockwise = false;
        }

        // The timer starts full, but it only counts once StartStop(true) is called.
        currentTime = maxTime;
    }

    void Update()
    {
        if (currentTime > 0f && startTimer)
        {
            currentTime -= Time.deltaTime * speedMultiplier;

            if (visuals)
                visuals.fillAmount = currentTime / (float)maxTime;
            
            if (textOutput)
                textOutput.text = Mathf.Ceil(currentTime).ToString("f0");
        }

        // This keeps currentTime at or below maxTime when it is raised from outside.
        if(currentTime > maxTime)
            currentTime = maxTime;
    }

    public void StartStop(bool start)
    {
        startTimer = start;
    }

    public void Reset()
    {
        currentTime = maxTime;

        if (visuals)
            visuals.fillAmount = currentTime / (float)maxTime;
        if (textOutput)
            textOutput.text = Mathf.Ceil(currentTime).ToString("f0");
    }
}
