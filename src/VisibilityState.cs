/// <summary>
/// Whether an object can be seen from the camera.
/// </summary>
internal enum VisibilityState
{
    Visible,
    Hidden
}
