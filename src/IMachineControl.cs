/// <summary>
/// The fire controls of a machine: how far its first and second fire buttons are pressed (0 when
/// released).
/// </summary>
internal interface IMachineControl
{
    float fire1 { get; }
    float fire2 { get; }
}
