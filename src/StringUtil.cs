/// <summary>
/// String helpers.
/// </summary>
internal static class StringUtil
{
    /// <summary>
    /// Whether the text contains any of the parts.
    /// </summary>
    public static bool ContainsAny(string text, string[] parts)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (text.Contains(parts[i]))
            {
                return true;
            }
        }
        return false;
    }
}
