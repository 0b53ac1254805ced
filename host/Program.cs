using UnityEngine;

/// <summary>
/// Does Unity's part: puts Main on a scene object, runs the frame loop for the frames asked on the
/// command line, then destroys the context.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 1;
        GameObject context = new GameObject("Main");
        context.AddComponent<global::Main>();
        FrameLoop.Run(frames);
        Object.Destroy(context);
        Debug.Log("Ran " + frames + " frames");
        return 0;
    }
}
