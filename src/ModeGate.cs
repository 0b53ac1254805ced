/// <summary>
/// Rules that depend on the game mode. Test mode has no round limit: its clock counts up and the
/// HUD timer stays off.
/// </summary>
internal static class ModeGate
{
    public static bool lzi(GameModeType mode)
    {
        return mode == GameModeType.TestMode;
    }

    public static bool lzj(GameModeType mode)
    {
        return mode == GameModeType.TestMode;
    }
}
