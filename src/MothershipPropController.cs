/*
 * Switches a mothership prop on or off through a MothershipPropActivator and remembers its state.
 * Activate turns the prop on. Then, if MothershipService.dwl() returns true, it calls dxp() and
 * dwm(false) on that injected service before reporting success. Deactivate turns the prop off. The
 * activator must be set through the first method before either call.
 */
#pragma warning disable 0162

using Svelto.IoC;

using Mothership;

internal sealed class MothershipPropController : ToggleBase
{
    public void __n5fbcd2b9151f710df66a159a(MothershipPropActivator activator)
    {
        propActivator = activator;
    }

    public bool IsEnabled()
    {
        return isActivated;
    }

    public ActivationResult Activate()
    {
        SetMothershipActive(true);
        if(MothershipService.dwl())
        {
            MothershipService.dxp();
            MothershipService.dwm(false);
        }
        isActivated = true;
        return ActivationResult.Success;
    }

    public bool Deactivate()
    {
        SetMothershipActive(false);
        isActivated = false;
        return true;
    }

    public void SetMothershipActive(bool active)
    {
        if(active)
        {
            propActivator.ActivateMothership();
        }
        else
        {
            propActivator.DeactivateMothership();
        }
    }

    private MothershipPropActivator propActivator;

    private bool isActivated;

    [Inject]
    internal GarageModel MothershipService
    {
        private get
        {
            return mothershipService;
        }
        set
        {
            mothershipService = value;
        }
    }

    private GarageModel mothershipService;
}
