/// <summary>
/// The axes of the building input.
/// </summary>
internal enum EditingInputAxis
{
    MULTIPLIER_AND_TOGGLE_CURSOR,
    ROTATE_CUBE
}
