/*
 * Maps a TargetType and an integer structure id to a CubeEventBus in a two-level dictionary. The
 * inner dictionary for a target type is created on its first registration.
 */
using System.Collections.Generic;

sealed class FactoryRegistry
{
    private Dictionary<TargetType, Dictionary<int, CubeEventBus>> registry = new Dictionary<TargetType, Dictionary<int, CubeEventBus>>(new TargetTypeComparer());

    public void Register(TargetType targetType, int cubeStructureId, CubeEventBus ggContext)
    {
        if (!this.registry.ContainsKey(targetType))
        {
            this.registry[targetType] = new Dictionary<int, CubeEventBus>();
        }
        // Registering an existing pair again replaces its bus.
        this.registry[targetType][cubeStructureId] = ggContext;
    }

    /// <summary>
    /// Unregister, Resolve and Contains index the outer dictionary directly, so a target type that
    /// was never registered throws KeyNotFoundException. Resolve also throws for an unknown id.
    /// </summary>
    public void Unregister(TargetType targetType, int cubeStructureId)
    {
        this.registry[targetType].Remove(cubeStructureId);
    }

    public CubeEventBus Resolve(TargetType targetType, int cubeStructureId)
    {
        return this.registry[targetType][cubeStructureId];
    }

    /// <summary>
    /// The cubes of a target, or null for a target with none registered (a shot that hit no
    /// machine).
    /// </summary>
    public CubeEventBus GetBus(TargetType targetType, int cubeStructureId)
    {
        Dictionary<int, CubeEventBus> buses;
        CubeEventBus bus;
        if (this.registry.TryGetValue(targetType, out buses) && buses.TryGetValue(cubeStructureId, out bus))
        {
            return bus;
        }
        return null;
    }

    public bool Contains(TargetType targetType, int cubeStructureId)
    {
       return this.registry[targetType].ContainsKey(cubeStructureId);

    }
}
