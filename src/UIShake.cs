/*
 * Rocks this transform about its z axis, and optionally enlarges it, then eases it back to the
 * pose captured in Awake. Shake runs as a coroutine that swings the z angle for duration seconds,
 * eases back, then snaps to rest. The shaking flag stops Update from starting an overlapping
 * coroutine, and with animatePermanently set each finished shake starts the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIShake : MonoBehaviour
{
    public float shakeAmount = 15.0f;

    public float speed = 5.0f;

    public bool addScale = false;
    public float scaleAmount = 0.1f;

    public bool animatePermanently = false;

    private float shake = 0f;

    Quaternion initRotation;
    Vector3 initScale;
    bool shaking;

    void Awake()
    {
        initRotation = transform.rotation;
        initScale = transform.localScale;
    }

    void Update()
    {
        if (animatePermanently && !shaking)
        {
            StartCoroutine(Shake(0.5f));
        }
    }

    void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so without this reset the flag could
        // stay true and permanent shaking would never restart.
        shaking = false;
        transform.localScale = initScale;
        transform.rotation = initRotation;
    }

    public IEnumerator Shake(float duration)
    {
        shaking = true;
        float shakeTime = 0.0f;

        while (shakeTime < duration)
        {
            // The phase follows global time, not shakeTime. For example, speed 5, duration 0.5 and
            // Time.time 0.13 give PingPong(0.65, 0.5) = 0.35, so lerp is 0.7 and shake is 6
            // degrees.
            float lerp = Mathf.PingPong(Time.time * speed, duration) / duration;
            shake = Mathf.Lerp(-shakeAmount, shakeAmount, lerp);

            Vector3 newRotation = new Vector3(initRotation.eulerAngles.x, initRotation.eulerAngles.y, initRotation.eulerAngles.z + shake);
            transform.rotation = Quaternion.Euler(newRotation);

            if (addScale)
            {
                // Only x and y grow, by a fixed factor, for example 1.1 when scaleAmount is 0.1.
                Vector3 newScale = new Vector3(initScale.x * (1.0f + scaleAmount), initScale.y * (1.0f + scaleAmount), initScale.z);
                transform.localScale = newScale;
            }

            shakeTime += Time.deltaTime;
            yield return null;
        }

        // This eases back while the rotation or the scale is still away from rest. The lines after
        // the loop snap both to rest in any case.
        while (!Mathf.Approximately(0f, Quaternion.Angle(transform.rotation, initRotation)) || transform.localScale != initScale)
        {
            // Each frame closes a share of the remaining gap, about 0.16 at 60 fps with speed 5.
            Quaternion newRotation = Quaternion.Slerp(transform.rotation, initRotation, Time.deltaTime * speed * 2f);
            transform.rotation = newRotation;

            Vector3 newScale = Vector3.Lerp(transform.localScale, initScale, Time.deltaTime * speed * 2f);
            transform.localScale = newScale;

            yield return null;
        }

        shaking = false;
        transform.localScale = initScale;
        transform.rotation = initRotation;

        if (animatePermanently)
        {
            StartCoroutine(Shake(0.5f));
        }
    }

    public void EnablePermanentShake(bool enable)
    {
        animatePermanently = enable;
    }

}
