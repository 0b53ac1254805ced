// Stand-in for Svelto's string concatenation helper.
public static class FastConcatUtility
{
    public static string FastConcat(params string[] parts)
    {
        return string.Concat(parts);
    }
}
