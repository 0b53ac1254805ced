using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Joins a spawned machine's movement parts to its body. A machine moved from this client (the
/// local player's and the AI's: initialise set) gets its altimeters read on the ticker, with their
/// HUD when it has any.
/// </summary>
internal sealed class MachineMover
{
    /// <summary>
    /// Seconds between two altimeter readings.
    /// </summary>
    private const float AltimeterInterval = 0.5f;

    [Inject]
    internal ITicker Ticker { private get; set; }

    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    internal CleanupService Cleanup { private get; set; }

    public void Attach(Rigidbody body, CubeEventBus cubes, bool initialise)
    {
        if (initialise)
            new AltimeterSpawnBehaviour().InitializeAltimeter(body, Ticker, AltimeterInterval, GameObjectFactory, Cleanup);
    }
}
