/// <summary>
/// Hears when the alignment rectifier starts and stops turning the machine upright.
/// </summary>
internal interface IAlignmentListener
{
    void AlignmentRectifierStarted();
    void AlignmentRectifierEnded();
}
