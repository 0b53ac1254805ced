using System.Collections.Generic;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Reads a machine's altitude from its altimeter cubes at a fixed interval: the height of the
/// first one still standing. The altitude shown is the mean of the latest SpawnCount() readings.
/// </summary>
internal abstract class AltimeterManager : ITickable
{
    private readonly Queue<float> readings = new Queue<float>();
    private CubeAltimeter[] altimeters;
    private float interval;
    private float elapsed;

    protected abstract int SpawnCount();

    protected void RegisterAltimeters(Rigidbody rigidbody, float interval, ITicker ticker)
    {
        altimeters = rigidbody.GetComponentsInChildren<CubeAltimeter>();
        this.interval = interval;
        elapsed = 0f;
        readings.Clear();
        ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        elapsed += deltaSec;
        if (elapsed < interval)
        {
            return;
        }
        elapsed -= interval;
        for (int i = 0; i < altimeters.Length; i++)
        {
            // A destroyed or hidden altimeter no longer reads.
            if (altimeters[i] != null && altimeters[i].gameObject.activeInHierarchy)
            {
                readings.Enqueue(altimeters[i].transform.position.y);
                while (readings.Count > SpawnCount())
                {
                    readings.Dequeue();
                }
                return;
            }
        }
    }

    /// <summary>
    /// Zero before the first reading.
    /// </summary>
    public float GetAltitude()
    {
        if (readings.Count == 0)
        {
            return 0f;
        }
        float sum = 0f;
        foreach (float reading in readings)
        {
            sum += reading;
        }
        return sum / readings.Count;
    }
}
