using UnityEngine;

/// <summary>
/// Shakes its transform's local position by up to amount for the given time, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public bool allowShake = true;

    private Vector3 restPosition;
    private float shakeTime;
    private float shakeAmount;

    public void Shake(float duration, float amount)
    {
        if (!allowShake)
            return;

        // A shake that is already running keeps its rest position and is only lengthened.
        if (shakeTime <= 0f)
            restPosition = transform.localPosition;

        shakeTime = Mathf.Max(shakeTime, duration);
        shakeAmount = amount;
    }

    void Update()
    {
        if (shakeTime > 0f)
        {
            shakeTime -= Time.deltaTime;

            if (shakeTime > 0f)
                transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount;
            else
                transform.localPosition = restPosition;
        }
    }

    void OnDisable()
    {
        if (shakeTime > 0f)
        {
            shakeTime = 0f;
            transform.localPosition = restPosition;
        }
    }
}
