/// <summary>
/// Physics layers and the masks built from them. A spawned machine's parts move from the layers
/// their prefabs are made on (newCombiner for models whose meshes are combined) to its own: the
/// local player's machine (ixr), other machines (machine, or ixv where GameFlags.abpf() is off),
/// team bases (iyi) and fusion towers (iyk); machineCenter holds the colliders that keep their
/// layer, iyb the barrels that hang from a base or tower object itself.
/// </summary>
internal static class LayerIds
{
    /// <summary>
    /// The scenery, which sits on Unity's Default layer (0).
    /// </summary>
    public const int GroundMask = 1 << 0;

    public const int newCombiner = 8;
    public const int machineInvisible = 9;
    public const int machineCenter = 10;
    public const int machine = 11;
    public const int ixr = 12;
    public const int ixv = 13;
    public const int iyb = 14;
    public const int iyi = 15;
    public const int iyk = 16;

    /// <summary>
    /// The players' machines, whichever layer they are on.
    /// </summary>
    public const int LayerMaskAllMachines = (1 << machine) | (1 << ixr) | (1 << ixv);

    /// <summary>
    /// What the local player's lock-on sees: the scenery (which hides what is behind it), the
    /// other machines, team bases and fusion towers; not the local player's own machine.
    /// </summary>
    public const int Targeting = GroundMask | (1 << machine) | (1 << ixv) | (1 << iyi) | (1 << iyk);
}
