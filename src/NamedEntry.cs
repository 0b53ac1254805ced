/// <summary>
/// Holds a name, a float value and its source, and removes a leading prefix from the name when it
/// is stored.
/// </summary>
internal sealed class NamedEntry
{
    public string Name;
    public float Value;
    public NamedValueSource Source;

    public NamedEntry(string name, float value, NamedValueSource source)
    {
        Name = StripPrefix(name);
        Value = value;
        Source = source;
    }

    public static string StripPrefix(string name)
    {
        // The prefix comes from StringDecoder; a name without it is returned unchanged.
        string prefix = StringDecoder.GetString(-1602779164);

        if (name.StartsWith(prefix))
            return name.Substring(prefix.Length);

        return name;
    }
}
