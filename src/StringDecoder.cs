/// <summary>
/// Stand-in for the hidden-string table: it decodes nothing and gives the id back as text, which
/// then serves as the key, name or event wherever the code uses it.
/// </summary>
internal static class StringDecoder
{
    public static string GetString(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
