using System.Collections.Generic;

/// <summary>
/// Values the session is given once and the requests without a server answer with.
/// </summary>
internal static class Constants
{
    /// <summary>
    /// Null until the session sets it.
    /// </summary>
    public static Dictionary<string, string> ywb;

    /// <summary>
    /// The service's string; null until the session sets it.
    /// </summary>
    public static string ServiceString;
}
