using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapon component of a rail gun cube: its inspector gives the electroplate and self-hit
/// impacts and the charging and charged flashes; it builds the rail gun once injected, joins it to
/// the local machine's charge controller when there is one, and switches and drives it with its
/// object.
/// </summary>
internal sealed class RailGun : BaseWeapon, IInjectionListener, ILevelUpTarget
{
    public GameObject SuccessfulImpactElectroplatePrefab;
    public GameObject SuccessfulImpactElectroplatePrefab_E;
    public GameObject ImpactSelfPrefab;
    public GameObject chargingPrefab;
    public GameObject chargedPrefab;

    private RailGunWeapon _internalWeapon;
    private RailGunController _controller;
    private bool _started;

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

    /// <summary>
    /// A rail gun that was never injected (not on an assembled machine) stays idle.
    /// </summary>
    void Start()
    {
        if (_internalWeapon == null)
            return;
        Simulation.FireTimingMonoBehaviour fireTiming = GetComponentInParent<Simulation.FireTimingMonoBehaviour>();
        if (fireTiming != null)
        {
            _controller = fireTiming.railGunController;
            _internalWeapon.Owner = _controller;
        }
        _internalWeapon.Attach(this);
        _started = true;
        Activate();
    }

    void OnEnable()
    {
        if (_started)
            Activate();
    }

    void OnDisable()
    {
        if (!_started)
            return;
        _internalWeapon.OnDeactivated();
        if (_controller != null)
            _controller.RemoveTarget(_internalWeapon);
    }

    void Update()
    {
        if (_started)
            _internalWeapon.UpdateFiring();
    }

    public void LevelUp(OverclockerLevelData data)
    {
        if (_internalWeapon != null)
            _internalWeapon.ApplyOverclockerLevel(data);
    }

    private void Activate()
    {
        if (_controller != null)
            _controller.AddTarget(_internalWeapon);
        _internalWeapon.OnActivated();
    }
}
