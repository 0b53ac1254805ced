using UnityEngine;

/// <summary>
/// The hidden behaviour that coroutines run on. Once the application quits, nothing new starts.
/// </summary>
internal sealed class RunnerBehaviour : MonoBehaviour
{
    internal static bool isQuitting;

    void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
