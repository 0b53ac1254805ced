/// <summary>
/// Names of the audio events and parameters the game posts to Fabric.
/// </summary>
internal static class FabricAudioHashes
{
    public const string SFX_Hardware_Thruster_Thrust = "SFX_Hardware_Thruster_Thrust";
    public const string SFX_Hardware_Thruster_ThrustShutDown = "SFX_Hardware_Thruster_ThrustShutDown";
    public const string THRUSTERS_ENERGY_RATIO = "THRUSTERS_ENERGY_RATIO";
}
