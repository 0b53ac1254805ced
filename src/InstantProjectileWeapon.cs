using Svelto.IoC;

/// <summary>
/// The weapon component of a laser cannon cube, whose shots land the moment they are fired. It
/// builds the laser cannon once injected and switches it with its object; this part fires no laser
/// of its own, so the cannon only replays other players' shots.
/// </summary>
internal sealed class InstantProjectileWeapon : ActionWeapon, IInjectionListener
{
    private LaserCannonWeapon _internalWeapon;

    internal override ActionContext weapon
    {
        get { return _internalWeapon; }
    }

    void IInjectionListener.OnDependenciesInjected()
    {
        _internalWeapon = new LaserCannonWeapon(this);
    }

    protected override void Prepare()
    {
        _internalWeapon.InitialiseWeapon(this);
    }
}
