/*
 * Keeps running totals of value and units for cubes as they are placed and deleted, and sends each
 * new pair to progress listeners. Per-type amounts come from CubeCatalog. Framework initialization
 * subscribes the cube handlers to TargetEvents and OnTimeEvent to TimeEvents, and destruction
 * removes the same handlers, so the two lists must stay paired. A totalValue of double.MaxValue
 * means no cube has been counted yet, and the first added cube resets it to zero.
 */
#pragma warning disable 0162

using System;
using Svelto.IoC;
using Svelto.Context;

internal sealed partial class ProgressTracker : rp, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    public ProgressTracker()
    {
        // The no-op is cached in a static so every instance starts with a non-null delegate, and
        // progressChanged can be invoked without a null check.
        if(cachedNoOp == null)
        {
            cachedNoOp = NoOp;
        }
        progressChanged = cachedNoOp;
        totalValue = double.MaxValue;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        TargetEvents.AddCubePlacedListener(OnCubeAdded);
        TargetEvents.AddCubeDeletedListener(OnCubeRemoved);
        TimeEvents.mvb(OnTimeEvent);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TargetEvents.RemoveCubePlacedListener(OnCubeAdded);
        TargetEvents.RemoveCubeDeletedListener(OnCubeRemoved);
        TimeEvents.mvc(OnTimeEvent);
    }

    public void AddProgressListener(Action<float, uint> listener)
    {
        progressChanged += listener;
        // A listener added after the first cube is counted gets the current totals at once; one
        // added before that waits for the next change.
        if(totalValue != double.MaxValue)
        {
            listener((float) totalValue, totalUnits);
        }
    }

    public void RemoveProgressListener(Action<float, uint> listener)
    {
        progressChanged -= listener;
    }

    public float GetElapsedTime()
    {
        return (float) totalValue;
    }

    /// <summary>
    /// Gives the totals as they would be with one more cube of this type, without changing any
    /// state; e.g. totals 12.5 and 3 with a cube worth 2.5 and 1 unit give 15 and 4.
    /// </summary>
    public void GetProjectedTotals(CubeTypeID cubeType, out float projectedValue, out uint projectedUnits)
    {
        float cubeValue = CubeCatalog.uqx(cubeType);
        projectedValue = (float) totalValue + cubeValue;
        uint cubeUnits = CubeCatalog.uqy(cubeType);
        projectedUnits = totalUnits + cubeUnits;
    }

    private void OnCubeAdded(CubeEntity cube)
    {
        AddCubeTotals(cube);
        progressChanged((float) totalValue, totalUnits);
    }

    private void AddCubeTotals(CubeEntity cube)
    {
        CubeTypeID cubeType = cube.GetCubeData().cubeType;
        float cubeValue = CubeCatalog.uqx(cubeType);
        uint cubeUnits = CubeCatalog.uqy(cubeType);
        if(totalValue == double.MaxValue)
        {
            // The first cube counted starts the totals from zero.
            totalValue = 0;
        }
        totalValue += cubeValue;
        // Rounding to two decimals after each step stops float additions from drifting; e.g. a
        // float 0.1 added three times sums to about 0.3000000045, which is stored as 0.3.
        totalValue = System.Math.Round(totalValue, 2);
        totalUnits += cubeUnits;
    }

    private void OnCubeRemoved(CubeEntity cube)
    {
        CubeTypeID cubeType = cube.GetCubeData().cubeType;
        float cubeValue = CubeCatalog.uqx(cubeType);
        uint cubeUnits = CubeCatalog.uqy(cubeType);
        totalValue -= cubeValue;
        totalValue = System.Math.Round(totalValue, 2);
        totalUnits -= cubeUnits;
        progressChanged((float) totalValue, totalUnits);
    }

    private void OnTimeEvent(uint value)
    {
        // Runs this step on the first time event only, because the handler unsubscribes itself
        // right after.
        __na4b113de5180384c0d426fb2();
        TimeEvents.mvc(OnTimeEvent);
    }

    private static void NoOp(float value, uint units)
    {
    }

    private Action<float, uint> progressChanged;

    private double totalValue;

    private uint totalUnits;

    [Inject]
    internal SlotCatalog TargetEvents
    {
        private get
        {
            return targetEvents;
        }
        set
        {
            targetEvents = value;
        }
    }

    private SlotCatalog targetEvents;

    [Inject]
    internal aev TimeEvents
    {
        private get
        {
            return timeEvents;
        }
        set
        {
            timeEvents = value;
        }
    }

    private aev timeEvents;

    [Inject]
    internal CubeEventBus ConfigProvider
    {
        private get
        {
            return configProvider;
        }
        set
        {
            configProvider = value;
        }
    }

    private CubeEventBus configProvider;

    [Inject]
    internal CubeTypeProvider CubeCatalog
    {
        private get
        {
            return cubeCatalog;
        }
        set
        {
            cubeCatalog = value;
        }
    }

    private CubeTypeProvider cubeCatalog;

    private static Action<float, uint> cachedNoOp;
}
