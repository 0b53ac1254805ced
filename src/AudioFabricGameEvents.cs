/// <summary>
/// The game's audio events.
/// </summary>
internal enum AudioFabricGameEvents
{
    UIButtonSelect,
    ToolTipAppear,
    ToolTipDisappear,
    RespawnCountdownTick
}
