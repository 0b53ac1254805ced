using System;
using Svelto.Context;

/// <summary>
/// The phase of the game's start, and its progress: loading until the framework is initialized,
/// then ready. A listener hears the phase it joins in and every change after.
/// </summary>
internal sealed class ScreenNavigator : IWaitForFrameworkInitialization
{
    private Action<FrameworkPhase, float> _phaseChanged = delegate { };
    private FrameworkPhase _phase = FrameworkPhase.Loading;
    private float _progress;

    public void acat(Action<FrameworkPhase, float> listener)
    {
        _phaseChanged += listener;
        listener(_phase, _progress);
    }

    public void acau(Action<FrameworkPhase, float> listener)
    {
        _phaseChanged -= listener;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _phase = FrameworkPhase.Ready;
        _progress = 1f;
        _phaseChanged(_phase, _progress);
    }
}
