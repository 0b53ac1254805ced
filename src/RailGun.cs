using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapon component of a rail gun cube: its inspector gives the electroplate and self-hit
/// impacts and the charging and charged flashes; it builds the rail gun once injected, joins it to
/// the local machine's charge controller when there is one, and switches and drives it with its
/// object.
/// </summary>
internal sealed class RailGun : ActionWeapon, IInjectionListener
{
    public GameObject SuccessfulImpactElectroplatePrefab;
    public GameObject SuccessfulImpactElectroplatePrefab_E;
    public GameObject ImpactSelfPrefab;
    public GameObject chargingPrefab;
    public GameObject chargedPrefab;

    private RailGunWeapon _internalWeapon;
    private RailGunController _controller;

    [Inject]
    internal RemoteRailState remoteRailState { private get; set; }

    internal override ActionContext weapon
    {
        get { return _internalWeapon; }
    }

    void IInjectionListener.OnDependenciesInjected()
    {
        _internalWeapon = new RailGunWeapon(GetComponentInParent<WeaponManager>(), remoteRailState, this);
    }

    protected override void Prepare()
    {
        Simulation.FireTimingMonoBehaviour fireTiming = GetComponentInParent<Simulation.FireTimingMonoBehaviour>();
        if (fireTiming != null)
        {
            _controller = fireTiming.railGunController;
            _internalWeapon.Owner = _controller;
        }
        _internalWeapon.Attach(this);
    }

    protected override void SwitchOn()
    {
        if (_controller != null)
            _controller.AddTarget(_internalWeapon);
        _internalWeapon.OnActivated();
    }

    protected override void SwitchOff()
    {
        _internalWeapon.OnDeactivated();
        if (_controller != null)
            _controller.RemoveTarget(_internalWeapon);
    }
}
