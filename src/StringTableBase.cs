/// <summary>
/// A table of localized strings, one instance per table type; a key with no text in the UI
/// language reads as itself.
/// </summary>
internal class StringTableBase<T> where T : StringTableBase<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = new T();
            return _instance;
        }
    }

    public string GetString(string key)
    {
        return Localization.Get(key);
    }
}
