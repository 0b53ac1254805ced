/// <summary>
/// A leg's step as drawn: whether a step is under way and has landed, tjw: the landing shows, and
/// tjz: the id of the step.
/// </summary>
internal sealed class LegGraphics
{
    public bool isStepping;
    public bool hasLanded;
    public bool tjw;
    public int tjz;
}
