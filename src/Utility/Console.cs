namespace Utility
{
    /// <summary>
    /// The game's log, written to Unity's Debug.
    /// </summary>
    internal static class Console
    {
        /// <summary>
        /// Each method forwards straight to the matching UnityEngine.Debug call, adding nothing to
        /// the message.
        /// </summary>
        public static void Log(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogException(System.Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
