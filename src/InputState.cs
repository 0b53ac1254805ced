/// <summary>
/// The movement keys held this frame: efa right, efb left, eey forward, eez back.
/// </summary>
internal sealed class InputState
{
    public bool efa;
    public bool efb;
    public bool eey;
    public bool eez;
}
