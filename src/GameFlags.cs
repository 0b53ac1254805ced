/// <summary>
/// Global facts about the running game.
/// </summary>
internal static class GameFlags
{
    private static GameModeType _mode = GameModeType.Normal;

    public static GameModeType abpb()
    {
        return _mode;
    }
}
