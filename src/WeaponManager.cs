using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapons of one machine, on the machine's object: its weapon cubes' objects with the button
/// each fires on, whether it is the local player's machine, and the owner they fire for once the
/// machine's setup names it. It reads the local player's fire buttons each frame and passes them
/// to its weapons' triggers; it allows the machine's shots one at a time, a weapon's fire delay
/// apart, and none while the local machine's alignment rectifier runs; and it keeps which weapon
/// fires and how its rails are charged, which the crosshair reads.
/// </summary>
internal sealed class WeaponManager : MonoBehaviour, IMachineControl, bhp, IGameStateController
{
    /// <summary>
    /// The input actions of the two fire buttons.
    /// </summary>
    public const string Fire1Action = "Fire1";
    public const string Fire2Action = "Fire2";

    public readonly List<GameObject> weapons = new List<GameObject>();
    public readonly Dictionary<GameObject, int> buttons = new Dictionary<GameObject, int>();
    public bool isLocal;
    public int ownerId;

    private float _fire1;
    private float _fire2;
    private float _nextFireTime;
    private float _fireDelay;
    private int _weaponInUse;
    private readonly Dictionary<ActionContext, RailGunController.ChargeState> _chargeStates = new Dictionary<ActionContext, RailGunController.ChargeState>();

    [Inject]
    internal AlignmentRectifierComponent Alignment { private get; set; }

    public float fire1
    {
        get { return _fire1; }
    }

    public float fire2
    {
        get { return _fire2; }
    }

    public void __n933e27d29dd8bdafc840f0bd(int ownerId)
    {
        this.ownerId = ownerId;
    }

    /// <summary>
    /// A shot is allowed once the last one's delay has passed and, on the local machine, while no
    /// alignment runs; allowing it starts the weapon's delay.
    /// </summary>
    public bool CanFire(ActionContext context)
    {
        if (isLocal && !Alignment.CanStart(context))
            return false;
        if (Time.time < _nextFireTime)
            return false;
        _fireDelay = context.weaponStats.FireDelay;
        _nextFireTime = Time.time + _fireDelay;
        return true;
    }

    /// <summary>
    /// How far the delay to the next shot has run: 1 when a shot may go.
    /// </summary>
    public float GetChargeProgress()
    {
        if (_fireDelay <= 0f)
            return 1f;
        return Mathf.Clamp01(1f - (_nextFireTime - Time.time) / _fireDelay);
    }

    /// <summary>
    /// The heat the shots built up: what is left of the delay to the next shot.
    /// </summary>
    public float GetTimeElapsed()
    {
        return 1f - GetChargeProgress();
    }

    /// <summary>
    /// The rails charged and ready to fire.
    /// </summary>
    public int GetMaxScore()
    {
        int charged = 0;
        foreach (RailGunController.ChargeState state in _chargeStates.Values)
        {
            if (state == RailGunController.ChargeState.Charged)
                charged++;
        }
        return charged;
    }

    /// <summary>
    /// The slot (among the machine's weapons) of the weapon that last started firing.
    /// </summary>
    public int GetRoundIndex()
    {
        return _weaponInUse;
    }

    public void StartFiring(ActionContext weapon, int playerId)
    {
        _weaponInUse = Mathf.Max(0, weapons.IndexOf(weapon.Root.gameObject));
    }

    public void StopFiring(ActionContext weapon, int playerId)
    {
        _chargeStates.Remove(weapon);
    }

    public void UpdateChargeState(RailGunController.ChargeState state, ActionContext weapon, int playerId)
    {
        _chargeStates[weapon] = state;
    }

    /// <summary>
    /// The local player's buttons are read; each weapon's trigger is held while its button (the
    /// first unless one is set) is pressed.
    /// </summary>
    void Update()
    {
        if (isLocal)
        {
            PlayerInput input = PlayerInput.GetInstance();
            _fire1 = input.GetAxis(Fire1Action);
            _fire2 = input.GetAxis(Fire2Action);
        }
        for (int i = 0; i < weapons.Count; i++)
        {
            ActionContext weapon = Action(weapons[i]);
            if (weapon == null || weapon.fireInput == null)
                continue;
            int button;
            if (!buttons.TryGetValue(weapons[i], out button))
                button = Simulation.AutomaticButtonAssignment.FireButton;
            weapon.fireInput.held = (button == 2 ? _fire2 : _fire1) > 0f;
        }
    }

    /// <summary>
    /// A shot counts as just fired for the frame it left in.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            ActionContext weapon = Action(weapons[i]);
            if (weapon != null && weapon.fireInput != null)
                weapon.fireInput.fired = false;
        }
    }

    private static ActionContext Action(GameObject weaponObject)
    {
        BaseWeapon weapon = weaponObject != null ? weaponObject.GetComponent<BaseWeapon>() : null;
        return weapon != null ? weapon.weapon : null;
    }
}
