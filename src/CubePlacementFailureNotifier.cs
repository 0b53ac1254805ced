using System;

/// <summary>
/// Tells why the builder could not place a cube: none of its type left, a second driving seat,
/// a second type of gun, or a cube a mega module does not take.
/// </summary>
internal sealed class CubePlacementFailureNotifier
{
    private Action<CubeTypeID> _onNoneLeft = delegate { };
    private Action _onDuplicateDrivingSeat = delegate { };
    private Action _onMultipleGunTypes = delegate { };
    private Action _onIncompatibleMegaModule = delegate { };

    public void AddNoneLeftListener(Action<CubeTypeID> listener)
    {
        _onNoneLeft += listener;
    }

    public void RemoveNoneLeftListener(Action<CubeTypeID> listener)
    {
        _onNoneLeft -= listener;
    }

    public void AddDuplicateDrivingSeatListener(Action listener)
    {
        _onDuplicateDrivingSeat += listener;
    }

    public void RemoveDuplicateDrivingSeatListener(Action listener)
    {
        _onDuplicateDrivingSeat -= listener;
    }

    public void AddMultipleGunTypesListener(Action listener)
    {
        _onMultipleGunTypes += listener;
    }

    public void RemoveMultipleGunTypesListener(Action listener)
    {
        _onMultipleGunTypes -= listener;
    }

    public void AddIncompatibleMegaModuleListener(Action listener)
    {
        _onIncompatibleMegaModule += listener;
    }

    public void RemoveIncompatibleMegaModuleListener(Action listener)
    {
        _onIncompatibleMegaModule -= listener;
    }

    public void NotifyNoneLeft(CubeTypeID cubeType)
    {
        _onNoneLeft(cubeType);
    }

    public void NotifyDuplicateDrivingSeat()
    {
        _onDuplicateDrivingSeat();
    }

    public void NotifyMultipleGunTypes()
    {
        _onMultipleGunTypes();
    }

    public void NotifyIncompatibleMegaModule()
    {
        _onIncompatibleMegaModule();
    }
}
