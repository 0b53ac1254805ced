/// <summary>
/// Whether the alignment rectifier is turning the machine upright now.
/// </summary>
internal interface IAlignmentState
{
    bool IsRectifying();
}
