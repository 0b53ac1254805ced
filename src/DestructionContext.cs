using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// One owner's run of a batch of hits, as the services that follow the damage read it: the cubes
/// destroyed (ctvcBlocks) and only damaged (otherBlocks), the owner's body and movement state, and
/// whether the run finished the owner off (isSelfShrink).
/// </summary>
internal struct DestructionContext
{
    public bool isSelfShrink;
    public bool isLocal;
    public int localIDContext;
    public int cubeCollectionOwnerIDRef;
    public int cubeCollectionOwnerID;
    public CubeEventBus cubeShrinkableOwner;
    public Rigidbody rigidBody;
    public MovementState playerState;
    public Transform parentTransform;
    public FasterList<CubeEntity> ctvcBlocks;
    public FasterList<CubeEntity> otherBlocks;
    public TargetType ctype;
}
