namespace Simulation
{
    /// <summary>
    /// The attacking (disruptor) beam: the mesh of its own prefab, stretched to the hit distance and
    /// turned to the camera as the normal beam is.
    /// </summary>
    public class NanoBeamGfx : NanoBeamLaserGfx
    {
    }
}
