// Stand-in for UnityEngine.Application: what the player knows of where it runs. Here no web page
// holds the player, so the URL is empty unless the host or a test sets it. The temporary cache
// folder is one under this machine's temp folder unless the host or a test names another.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string absoluteURL { get; set; } = string.Empty;
        public static bool isWebPlayer { get; set; }
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "GameClientCache");
    }
}
