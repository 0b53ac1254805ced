using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for the duration of a shake the camera turns by up to the angle
/// about a random axis each frame, and is back at its own rotation when the shake ends.
/// </summary>
internal sealed class CameraShake : MonoBehaviour
{
    private Quaternion rest;
    private float timeLeft;
    private float angle;

    public void StartShake(float duration, float maxAngle)
    {
        if (timeLeft <= 0f)
            rest = transform.localRotation;
        timeLeft = duration;
        angle = maxAngle;
    }

    void Update()
    {
        if (timeLeft <= 0f)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            transform.localRotation = rest;
            return;
        }
        Vector3 axis = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
        transform.localRotation = axis.sqrMagnitude > 0f ? rest * Quaternion.AngleAxis(Random.Range(-angle, angle), axis) : rest;
    }
}
