using System;

/// <summary>
/// Takes hit points off one cube for a hit and tells its listeners (the owner's id, the cube and
/// what the hit did) of every hit that lands.
/// </summary>
internal sealed class CubeDamageHandler
{
    private Action<int, CubeEntity, UpdateArgs> _damaged = delegate { };

    public void AddDamageListener(Action<int, CubeEntity, UpdateArgs> listener)
    {
        _damaged += listener;
    }

    public void RemoveDamageListener(Action<int, CubeEntity, UpdateArgs> listener)
    {
        _damaged -= listener;
    }

    /// <summary>
    /// A cube cannot lose more hit points than it has; what it loses counts towards the batch
    /// (simulateDestroyStage) and towards the shooter's share of the cube.
    /// </summary>
    public void ApplyDamage(int ownerId, CubeEntity cube, int damage, bool hitFrame, float time, int shooterSlot)
    {
        int lost = Math.Min(Math.Max(damage, 0), cube.destroyedStage);
        cube.destroyedStage -= lost;
        cube.simulateDestroyStage += lost;
        int share;
        cube.GetSimulationData().TryGetValue(shooterSlot, out share);
        cube.GetSimulationData()[shooterSlot] = share + lost;
        _damaged(ownerId, cube, new UpdateArgs(lost, cube.destroyedStage, hitFrame, time, shooterSlot));
    }

    /// <summary>
    /// One hit on a cube: the hit points it took and has left, whether it is drawn, when it landed
    /// and whose it was.
    /// </summary>
    internal struct UpdateArgs
    {
        public readonly int damage;
        public readonly int health;
        public readonly bool hitFrame;
        public readonly float time;
        public readonly int shooterSlot;

        public UpdateArgs(int damage, int health, bool hitFrame, float time, int shooterSlot)
        {
            this.damage = damage;
            this.health = health;
            this.hitFrame = hitFrame;
            this.time = time;
            this.shooterSlot = shooterSlot;
        }
    }
}
