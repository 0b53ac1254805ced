/// <summary>
/// How a fire button stands this frame: pressed this frame (Start), held (Continue), released this
/// frame (Stop), or none of these (Idle).
/// </summary>
internal enum FireState
{
    Idle,
    Start,
    Continue,
    Stop
}
