using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What one shot destroyed: the cubes (hsl), the targeting state (hsp) and body (hsq) of the
/// machine they were on, its target type (hsk) and whether it is the local player's (hsn).
/// </summary>
internal struct DestructionContext
{
    public FasterList<CubeEntity> hsl;
    public MovementState hsp;
    public Rigidbody hsq;
    public TargetType hsk;
    public bool hsn;
}
