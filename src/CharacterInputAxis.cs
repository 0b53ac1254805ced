/// <summary>
/// The axes of the character's (and the machine's) input.
/// </summary>
internal enum CharacterInputAxis
{
    HORIZONTAL,
    VERTICAL,
    JUMP,
    CROUCH,
    MOUSE_X,
    MOUSE_Y
}
