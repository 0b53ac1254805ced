/// <summary>
/// Updates one machine each frame and each physics step (MachineUpdaterRegistry).
/// </summary>
internal interface IMachineUpdater
{
    void Tick(float deltaSec);

    void FixedTick(float deltaSec);
}
