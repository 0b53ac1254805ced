/// <summary>
/// The endings that turn an error code into the string-table keys of its dialogue: vjd the header,
/// vje the body.
/// </summary>
internal static class ErrorTextKeys
{
    public const string vjd = "_header";
    public const string vje = "_body";
}
