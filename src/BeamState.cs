/// <summary>
/// What a nano beam struck this frame, built by its controller and read by the beam visuals (which
/// knew it as BeamTargetState). hitTarget draws the attacking beam, with the heal impact when
/// isFusionHit and the hit-self impact when isProtected; hasHit alone is a hit on the ground or a
/// fusion shield; hitLiveCube picks the electroplate hit loop.
/// </summary>
internal struct BeamState
{
    public bool started;
    public bool stopped;
    public bool hasHit;
    public bool hitTarget;
    public bool isProtected;
    public bool isFusionHit;
    public bool hitLiveCube;
    public TargetType hitTargetType;
}
