/// <summary>
/// A weapon whose action is built once injected: once started it switches the action on and off
/// with its object, drives it each frame and passes overclock levels to it. A weapon that was
/// never injected (not on an assembled machine) has no action and stays idle.
/// </summary>
internal abstract class ActionWeapon : BaseWeapon, ILevelUpTarget
{
    private bool _started;

    void Start()
    {
        if (weapon == null)
            return;
        Prepare();
        _started = true;
        SwitchOn();
    }

    void OnEnable()
    {
        if (_started)
            SwitchOn();
    }

    void OnDisable()
    {
        if (_started)
            SwitchOff();
    }

    void Update()
    {
        if (_started)
            weapon.UpdateFiring();
    }

    public void LevelUp(OverclockerLevelData data)
    {
        if (weapon != null)
            weapon.ApplyOverclockerLevel(data);
    }

    /// <summary>
    /// Readies the action with the weapon's inspector figures before it is first switched on.
    /// </summary>
    protected abstract void Prepare();

    protected virtual void SwitchOn()
    {
        weapon.OnActivated();
    }

    protected virtual void SwitchOff()
    {
        weapon.OnDeactivated();
    }
}
