using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// Sends what the nano beams buffered this frame once every beam has updated: the scheduler's
/// flush, late in each frame.
/// </summary>
internal sealed class CommandSchedulerTicker : ILateTickable
{
    [Inject]
    internal CommandScheduler Scheduler { private get; set; }

    public void LateTick(float deltaSec)
    {
        Scheduler.Flush();
    }
}
