using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts Main on an empty scene, as the host does, and runs its first frame.</summary>
internal static class MainContext
{
    public static Main Start()
    {
        FrameLoop.Reset();
        Main main = new GameObject("Main").AddComponent<Main>();
        FrameLoop.RunFrame();
        return main;
    }

    public static T Get<T>(this Main main)
    {
        return main.container.Build<T>();
    }
}
