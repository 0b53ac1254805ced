using UnityEngine;

/// <summary>
/// The streak of a rail gun shot: it spans from the muzzle to where the shot landed, facing
/// along it, and switches itself off (back to its pool) after its lifetime.
/// </summary>
internal sealed class RailGunProjectile : MonoBehaviour
{
    public float lifetime = 0.5f;
    private float timeLeft;

    public void Fire(Vector3 from, Vector3 to)
    {
        Vector3 path = to - from;
        transform.position = from;
        if (path.sqrMagnitude > 0f)
            transform.rotation = Quaternion.LookRotation(path);
        transform.localScale = new Vector3(1f, 1f, path.magnitude);
        timeLeft = lifetime;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
            gameObject.SetActive(false);
    }
}
