// Stand-in for UnityEngine.Screen: the size of the game's window in pixels, which the host or a
// test may set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
