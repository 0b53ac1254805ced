using Fabric;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapon component of a plasma cannon cube: its inspector gives the self-hit and secondary
/// impacts, the blast (radius, damage at its edge, how it grows over the flight) and range, and
/// the charge and failed-fire sounds. It builds the cannon once injected, plays its sounds on its
/// object, and switches and drives it with its object.
/// </summary>
internal sealed class PlasmaCannon : ActionWeapon, IInjectionListener, IWeaponAudioPlayer
{
    /// <summary>
    /// The parameter of the fire sound that carries the weapon's level.
    /// </summary>
    public const string LevelParameter = "Level";

    public GameObject HitSelfPrefab;
    public GameObject SecondaryImpactPrefab;
    public GameObject SecondaryImpactPrefab_E;
    public GameObject SecondaryImpactElectroplatePrefab;
    public GameObject SecondaryImpactElectroplatePrefab_E;
    public int damageAtEdge;
    public float maxRange = 100f;
    public float maxTime = 2f;
    public float timeToFullDamage;
    public float explosionRadius = 1f;
    public float startingRadiusScale = 1f;
    public string chargeSound;
    public string chargeFinishedSound;
    public string failedFireSound;
    public SecondPlasmaShot secondPlasmaShot = new SecondPlasmaShot();

    private PlasmaCannonWeapon _internalWeapon;

    internal override ActionContext weapon
    {
        get { return _internalWeapon; }
    }

    void IInjectionListener.OnDependenciesInjected()
    {
        _internalWeapon = new PlasmaCannonWeapon(this, this);
    }

    protected override void Prepare()
    {
        _internalWeapon.Reconfigure(this);
    }

    public void PlayFailedFire(string audioEvent, GameObject emitter)
    {
        EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, emitter);
    }

    public void PlayFire(int playerId, int level, string audioEvent, GameObject emitter)
    {
        EventManager.Instance.SetParameter(audioEvent, LevelParameter, level, emitter);
        EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, emitter);
    }

    public void PlayImpact(string audioEvent, GameObject emitter)
    {
        EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, emitter);
    }

    /// <summary>
    /// The charge sound plays while the next shot charges, the finished sound once it has.
    /// </summary>
    public void PlayCharge(float progress, string chargeSound, string chargeFinishedSound)
    {
        EventManager.Instance.PostEvent(progress >= 1f ? chargeFinishedSound : chargeSound, EventAction.PlaySound, null, gameObject);
    }
}
