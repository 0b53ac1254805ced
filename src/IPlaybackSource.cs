/// <summary>
/// What a thruster's sound follows: its power as a fraction of full, the energy it has left and the
/// thrust on its face.
/// </summary>
internal interface IPlaybackSource
{
    float GetPowerFraction();
    float GetEnergyLevel();
    float GetFaceThrust();
}
