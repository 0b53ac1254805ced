using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What is known of a player's machine: its stored model, the registry of its cube objects, its
/// facts (Info), its cubes with their transforms and renderers, the bodies it is built from, the
/// targeting state of its cubes (Weapons) and the object its compound collider hangs from. A
/// spawner fills it in as it builds the machine; kkf, the machine's weapon manager, is optional.
/// </summary>
internal struct MachineContext
{
    public MachineModel Model;
    public CubeEventBus Registry;
    public MachineInfo Info;
    public FasterList<CubeEntity> Cubes;
    public FasterList<Transform> Transforms;
    public FasterList<Renderer> Renderers;
    public List<CompoundBody> Bodies;
    public MovementState Weapons;
    public GameObject CompoundCollider;
    public WeaponManager kkf;
}
