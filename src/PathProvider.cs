using System.IO;
using UnityEngine;

/// <summary>
/// Where the client keeps its files on this machine.
/// </summary>
internal static class PathProvider
{
    /// <summary>
    /// The cache folder: the player's temporary cache folder.
    /// </summary>
    public static string gwq()
    {
        return Application.temporaryCachePath;
    }

    /// <summary>
    /// The path of a file in the cache folder.
    /// </summary>
    public static string gwr(string fileName)
    {
        return gwq() + Path.DirectorySeparatorChar + fileName;
    }
}
