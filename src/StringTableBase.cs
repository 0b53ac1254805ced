/// <summary>
/// A table of texts in the player's language, one instance per table type. No language file is
/// loaded here, so a key gives itself back.
/// </summary>
internal abstract class StringTableBase<T> where T : StringTableBase<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    public string GetString(string key)
    {
        return key;
    }
}
