/// <summary>
/// One action a machine can start, such as a weapon firing; the components of its engine decide
/// whether it may start.
/// </summary>
internal abstract class ActionContext
{
    /// <summary>
    /// The player who owns the weapon, and the targeting state of the machine it is on.
    /// </summary>
    protected int PlayerId;
    protected MovementState OwnerMachine;

    /// <summary>
    /// The spawner hands the owner over once the machine's setup message names it.
    /// </summary>
    public void gcz(int ownerId, MovementState ownerMachine)
    {
        PlayerId = ownerId;
        OwnerMachine = ownerMachine;
    }
}
