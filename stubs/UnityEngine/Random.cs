// Stand-in for UnityEngine.Random: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        /// <summary>A float from min to max.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }
}
