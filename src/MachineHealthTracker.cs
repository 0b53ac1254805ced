using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// A machine's hit points are those of its cubes when it joins the battle; each destroyed cube
/// takes its whole hit points off, and the shooter is credited with the cube for its bonus.
/// </summary>
internal sealed class MachineHealthTracker : IHitDamageApplier
{
    private readonly Dictionary<int, float> _health = new Dictionary<int, float>();
    private readonly Dictionary<int, float> _maxHealth = new Dictionary<int, float>();

    [Inject] internal CubeBonusDispatcher Bonuses { private get; set; }

    public void Register(int slot, CubeEventBus machine)
    {
        float health = 0f;
        foreach (CubeEntity cube in machine.GetReplacementBlocks())
        {
            health += cube.aazn;
        }
        _health[slot] = health;
        _maxHealth[slot] = health;
    }

    public void Apply(int shooterSlot, int targetSlot, FasterList<CubeEntity> destroyedCubes)
    {
        _health[targetSlot] -= SumOf(destroyedCubes);
        Bonuses.CountDestroyedCubes(shooterSlot, destroyedCubes);
    }

    /// <summary>
    /// A machine never gets back more than it started with.
    /// </summary>
    public void lod(int shooterId, TargetType shooterType, int targetSlot, FasterList<CubeEntity> rebuiltCubes)
    {
        float health = _health[targetSlot] + SumOf(rebuiltCubes);
        _health[targetSlot] = System.Math.Min(health, _maxHealth[targetSlot]);
    }

    public float GetHealth(int targetSlot)
    {
        return _health[targetSlot];
    }

    private static float SumOf(FasterList<CubeEntity> cubes)
    {
        float sum = 0f;
        for (int i = 0; i < cubes.Count; i++)
        {
            sum += cubes[i].aazn;
        }
        return sum;
    }
}
