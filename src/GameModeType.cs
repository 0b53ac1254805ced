/// <summary>
/// The kind of match being played.
/// </summary>
internal enum GameModeType
{
    Normal,
    TestMode
}
