/*
 * Runs a charge-then-fire cycle over rail weapons registered as targets. UpdatePendingList keeps
 * them sorted by weapon level, highest first, and caps the cycle at _railCount, the smaller of the
 * target count and the static charge-time table length. Each HandleFireInput call advances a state
 * machine: Idle starts charging, Charging fills rails one at a time using per-index charge times,
 * Charged releases the first rail in the cycle per fire press, and Cooldown waits the static fire
 * delay before the next shot. Delegates report the first target, all targets cleared, charge
 * completed or interrupted, and each shot.
 */
using Simulation;
using Svelto.DataStructures;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

internal partial class RailGunController : INetEventTarget, IBaseRailManager
{
    #region Variables

    /// <summary>
    /// Checked in the idle state; charging only begins while its IsActive() returns true.
    /// </summary>
    IStateService _lobbyGameStartPresenter;
    RemoteRailState _remoteRailState;
    GameplayRules _teamsContainer;
    /// <summary>
    /// Static, so SetReloadSpeed on any instance changes what every instance returns.
    /// </summary>
    public static float ReloadSpeed;
    /// <summary>
    /// Registered rails with nulls removed and sorted by level by UpdatePendingList; during
    /// charging, index _chargedCount is the rail currently charging.
    /// </summary>
    List<RailGunWeapon> _pendingRails = new List<RailGunWeapon>();
    /// <summary>
    /// Rails in the current cycle. UpdateChargedState always fires index 0, and the count caps
    /// GetAvailableShots.
    /// </summary>
    FasterList<RailGunWeapon> _simulatingRails = new FasterList<RailGunWeapon>();
    ChargingAudio _chargingAudio;
    ChargeState _rail_state;
    /// <summary>
    /// Seconds the rail at index _chargedCount needs, taken from the charge-time table, or from the
    /// shot-time table when RestartCharging runs.
    /// </summary>
    float _currentChargeTime;
    /// <summary>
    /// Sum of the first _railCount charge times, recomputed by RefreshRailTimings, and the divisor
    /// for the audio charge rate.
    /// </summary>
    float _totalChargeTime = 1f;
    /// <summary>
    /// Seconds accumulated by HandleFireInput calls on the current rail; reset to 0 each time a
    /// rail finishes.
    /// </summary>
    float _chargeTimer;
    int _railCount = 1;
    bool _arePlayersOnMyTeamFiringRails;
    /// <summary>
    /// Rails in the current cycle that have finished charging.
    /// </summary>
    int _chargedCount;
    float _chargeFraction;
    /// <summary>
    /// Time.time at which the cooldown between shots ends.
    /// </summary>
    float _cooldownEndTime;
    /// <summary>
    /// Snapshots taken at construction so LevelUp scales these base values instead of compounding
    /// earlier results.
    /// </summary>
    float _origRailgunAccuracyDecayTime;
    float _origRefireCooldown;
    /// <summary>
    /// True while fire was held during the previous charging update, so the looping hold sound
    /// starts once per press.
    /// </summary>
    bool _rail_charging;
    /// <summary>
    /// False until the first idle-to-charging transition, which goes through ResetCharging instead
    /// of StartCharging.
    /// </summary>
    bool _chargingStarted;
    Action _allTargetsCleared = delegate { };
    Action _firstTargetAdded = delegate { };
    Action _chargeCompleted = delegate { };
    Action _chargeInterrupted = delegate { };
    Action _shotFired = delegate { };
    IMachineControl _gunControl;
    /// <summary>
    /// Static timing tables and fire delay shared by every instance.
    /// </summary>
    static float[] _chargeTimes;
    static float[] _shotTimes;
    static float _fireDelay;
    /// <summary>
    /// Set after a shot so a held button fires only once; cleared when fire is released or while
    /// cooldown runs.
    /// </summary>
    bool _shotLocked;
    /// <summary>
    /// Set by FireTarget and cleared by the next HandleFireInput call that gets past its readiness
    /// checks.
    /// </summary>
    bool _triggerLocked;
    int _pendingLevel;

    #endregion Variables

    #region Initialization

    /// <summary>
    /// Reads collaborators from the timing behaviour and snapshots the current accuracy window and
    /// fire delay as the bases LevelUp multiplies. A missing charge-time table is replaced with an
    /// empty one so later Length reads do not meet null.
    /// </summary>
    public RailGunController(FireTimingMonoBehaviour fireTiming)
    {
        SetTriggerLocked(false);
        SetShotLocked(false);
        if (GetChargeTimes() == null)
            SetChargeTimes(new float[0]);
        _chargingAudio = fireTiming.railGunChargingAudio;
        _lobbyGameStartPresenter = fireTiming.lobbyGameStartPresenter;
        _remoteRailState = fireTiming.remoteRailState;
        _teamsContainer = fireTiming.playerTeamsContainer;
        _rail_state = ChargeState.Idle;
        _origRailgunAccuracyDecayTime = WeaponAccuracyCalculator.RepeatFireWindow;
        _origRefireCooldown = GetFireDelay();
    }

    /// <summary>
    /// Every Add and Remove method for the five delegates is Synchronized, locking the instance so
    /// concurrent subscription changes do not race.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAllTargetsCleared(Action action)
    {
        _allTargetsCleared += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAllTargetsCleared(Action action)
    {
        _allTargetsCleared -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFirstTargetAdded(Action action)
    {
        _firstTargetAdded += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFirstTargetAdded(Action action)
    {
        _firstTargetAdded -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChargeCompleted(Action action)
    {
        _chargeCompleted += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChargeCompleted(Action action)
    {
        _chargeCompleted -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChargeInterrupted(Action action)
    {
        _chargeInterrupted += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChargeInterrupted(Action action)
    {
        _chargeInterrupted -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddShotFired(Action action)
    {
        _shotFired += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveShotFired(Action action)
    {
        _shotFired -= action;
    }

    public void SetMachineControl(IMachineControl control)
    {
        _gunControl = control;
    }

    #endregion Initialization

    #region Getters & Setters.

    private IMachineControl GetMachineControl()
    {
        return _gunControl;
    }

    public static float[] GetChargeTimes()
    {
        return _chargeTimes;
    }

    public static void SetChargeTimes(float[] array)
    {
        _chargeTimes = array;
    }

    public static float[] GetShotTimes()
    {
        return _shotTimes;
    }

    public static void SetShotTimes(float[] array)
    {
        _shotTimes = array;
    }

    public static float GetFireDelay()
    {
        return _fireDelay;
    }

    public static void SetFireDelay(float time)
    {
        _fireDelay = time;
    }

    public float GetTotalChargeTime()
    {
        return _totalChargeTime;
    }

    public void LevelUp(OverclockerLevelData data)
    {
        // Example: a base window of 0.5 with railgunAccuracyDecayTime 0.8 gives 0.4. Calling
        // LevelUp again with other data still starts from 0.5.
        WeaponAccuracyCalculator.RepeatFireWindow = data.railgunAccuracyDecayTime * _origRailgunAccuracyDecayTime;
        SetFireDelay(_origRefireCooldown * data.railFireDelay);
    }

    public int GetTargetCount()
    {
        return _pendingRails.Count;
    }

    public int GetAvailableShots()
    {
        // Shots exist only while charging or charged: the smaller of finished rails and rails in
        // the cycle, so 2 of 3 charged gives 2, and Cooldown gives 0.
        if (_rail_state == ChargeState.Charged || _rail_state == ChargeState.Charging)
            return Mathf.Min(_chargedCount, _simulatingRails.Count);

        return 0;
    }

    public void SetReloadSpeed(float speed)
    {
        ReloadSpeed = speed;
    }

    public float GetReloadSpeed()
    {
        return ReloadSpeed;
    }

    public bool IsReadyToFire()
    {
        return true;
    }

    public bool IsShotLocked()
    {
        return _shotLocked;
    }

    public void SetShotLocked(bool locked)
    {
        _shotLocked = locked;
    }

    public bool IsTriggerLocked()
    {
        return _triggerLocked;
    }

    public void SetTriggerLocked(bool locked)
    {
        _triggerLocked = locked;
    }

    public float GetChargeFraction()
    {
        // Charged and Cooldown report full charge, while Charging reports the current rail's
        // progress only, not the whole cycle's.
        if (_rail_state == ChargeState.Idle)
            return 0f;
        if (_rail_state == ChargeState.Charged || _rail_state == ChargeState.Cooldown)
            return 1f;
        return _chargeFraction;
    }

    public int GetPendingLevel()
    {
        return _pendingLevel;
    }

    public void SetPendingLevel(int level)
    {
        _pendingLevel = level;
    }

    #endregion Getters & Setters.

    #region Public Methods.

    public void SetTargetTeam(int teamID)
    {
        // Caches whether this team fires rails, which RestartCharging requires, and registers this
        // manager with the remote rail state for that team.
        _arePlayersOnMyTeamFiringRails = _teamsContainer.IsTeamFiringRailsStatus(TargetType.Player, teamID);
        _remoteRailState.RegisterManager(this, teamID);
    }

    public RailGunWeapon GetFirstTarget()
    {
        if (_pendingRails.Count > 0)
            return _pendingRails[0];
        return null;
    }

    /// <summary>
    /// Counts pending rails whose own state is Charged. With none it returns the full cycle time;
    /// otherwise it returns the shot time for the rails still missing plus the charge times from
    /// index 1 up. Example: _railCount 3 and one charged rail give remaining 2 and a result of
    /// shotTimes[1] + chargeTimes[1]. With remaining 0 or less, it returns shotTimes[0].
    /// </summary>
    public float ComputeChargeTime()
    {
        int chargedCount = 0;

        for (int i = 0; i < _pendingRails.Count; i++)
        {
            if (_pendingRails[i].GetState() == ChargeState.Charged)
                chargedCount++;
        }

        if (chargedCount == 0)
            return _totalChargeTime;

        int remaining = _railCount - chargedCount;
        float chargeTime = GetShotTimes()[Mathf.Max(0, remaining - 1)];
        for (int i = 1; i < remaining; i++)
        {
            chargeTime += GetChargeTimes()[i];
        }
        return chargeTime;
    }

    public void AddTarget(ActionContext target)
    {
        OnTargetAdded(target);
    }

    public void RemoveTarget(ActionContext target)
    {
        OnTargetRemoved(target as RailGunWeapon);
    }

    /// <summary>
    /// Charging advances only when this is called, each call adding one Time.deltaTime. Nothing
    /// happens until a machine control is found and at least one rail reports IsReady.
    /// </summary>
    public void HandleFireInput(GameObject myPlayerObject)
    {
        if (GetMachineControl() == null)
            FindMachineControl(myPlayerObject);
        if (GetMachineControl() == null)
            return;

        // Removes only the first null entry; UpdatePendingList removes all of them.
        _pendingRails.Remove(null);

        if (GetTargetCount() <= 0)
            return;

        bool anyReady = false;
        for (int i = 0; i < GetTargetCount(); i++)
        {
            if (_pendingRails[i].IsReady())
            {
                anyReady = true;
                break;
            }
        }

        if (!anyReady)
            return;

        // Clears the lock set by FireTarget, so it lasts only until the next call that passes the
        // readiness checks.
        SetTriggerLocked(false);

        switch (_rail_state)
        {
            case ChargeState.Idle:
                UpdateIdleState();
                break;

            case ChargeState.Charging:
                UpdateChargingState();
                break;

            case ChargeState.Charged:
                UpdateChargedState();
                break;

            case ChargeState.Cooldown:
                UpdateCooldownState();
                break;
        }
    }

    public void RestartCharging()
    {
        // Acts only for a team that fires rails, only in Charged or Cooldown, and only after shots
        // have left the cycle short of _railCount. It counts the remaining rails as already
        // charged and refills the cycle from the pending list.
        if (_arePlayersOnMyTeamFiringRails)
        {
            if (_rail_state == ChargeState.Charged || _rail_state == ChargeState.Cooldown)
            {
                if (_simulatingRails.Count < _railCount)
                {
                    _chargeInterrupted();
                    _rail_state = ChargeState.Charging;
                    // Example: _railCount 3 with 2 rails left gives _chargedCount 2, remaining 1,
                    // a charge time of shotTimes[0], and charging effects on _pendingRails[2].
                    _chargedCount = _simulatingRails.Count;
                    SetShotLocked(false);
                    int remaining = _railCount - _chargedCount;
                    _currentChargeTime = GetShotTimes()[remaining - 1];
                    _simulatingRails.Clear();

                    for (int i = 0; i < _railCount; i++)
                    {
                        _simulatingRails.Add(_pendingRails[i]);
                    }
                    _chargingAudio.StartPowerup(_pendingRails[_chargedCount].Root.gameObject);
                    _pendingRails[_chargedCount].ShowChargingEffect();
                }
            }
        }
    }

    /// <summary>
    /// Hook consulted for the first rail in the cycle before a shot is accepted; by default every
    /// target qualifies.
    /// </summary>
    public virtual bool CanTargetBeCharged(ActionContext target) => true;

    public RailGunWeapon GetFirstChargedTarget()
    {
        if (_simulatingRails.Count > 0)
            return _simulatingRails[0];
        return null;
    }

    public void ResetCharging()
    {
        // Clears the cycle and both timers before StartCharging, which appends to the cycle rather
        // than replacing it.
        _simulatingRails.Clear();
        _currentChargeTime = 0;
        _chargeTimer = 0;
        StartCharging();
    }

    #endregion Public Methods.

    #region Private Methods.

    private void OnTargetAdded(ActionContext target)
    {
        // Fires before the add, so subscribers see the list still empty.
        if (_pendingRails.Count == 0)
            _firstTargetAdded();

        _pendingRails.Add(target as RailGunWeapon);
        // A rail added during Charging joins the running cycle at once.
        if (_rail_state == ChargeState.Charging)
            _simulatingRails.Add(target as RailGunWeapon);

        UpdatePendingList();
    }

    private void OnTargetRemoved(RailGunWeapon rail)
    {
        _pendingRails.Remove(rail);
        _simulatingRails.Remove(rail);

        UpdatePendingList();

        if (GetTargetCount() <= 0)
        {
            // The last rail has already left the list whose sounds UpdatePendingList stops.
            _chargingAudio.StopPowerup(rail.Root.gameObject);
            _chargingAudio.EndLoopingHold(rail.Root.gameObject);
            _allTargetsCleared();
        }
    }

    private void UpdatePendingList()
    {
        // Removes every null entry, including those left by as casts on targets that are not
        // RailGunWeapon.
        _pendingRails.RemoveAll(rail => rail == null);
        // Sorts by level, highest first. List.Sort is not stable, so rails of equal level may
        // change order on each update.
        _pendingRails.Sort((a, b) =>
        {
            int railLevelA = a.weaponStats.Level;
            int railLevelB = b.weaponStats.Level;
            if (railLevelA > railLevelB)
                return -1;
            if (railLevelB > railLevelA)
                return 1;
            return 0;
        });

        if (GetTargetCount() <= 0)
        {
            _rail_state = ChargeState.Idle;
            _chargeTimer = 0;

            for (int i = 0; i < _pendingRails.Count; i++)
            {
                _chargingAudio.StopPowerup(_pendingRails[i].Root.gameObject);
                _chargingAudio.EndLoopingHold(_pendingRails[i].Root.gameObject);
            }
        }

        // A Charged state whose cycle has no rails left drops back to Idle.
        if (_rail_state == ChargeState.Charged && _simulatingRails.Count <= 0)
            _rail_state = ChargeState.Idle;

        // Recomputed after the state checks above. Example: 5 targets and a 3-entry charge table
        // give 3.
        _railCount = Mathf.Min(GetTargetCount(), GetChargeTimes().Length);

        // When removals leave no more targets than rails already charged, charging finishes early.
        // Example: 2 charged and the third rail removed leaves 2 targets, so charging completes
        // with _chargedCount 2.
        if (_rail_state == ChargeState.Charging && GetTargetCount() <= _chargedCount)
        {
            _chargedCount = GetTargetCount();
            CompleteCharging();
        }

        RefreshRailTimings();
    }

    private void RefreshRailTimings()
    {
        // Example: charge times {1.0, 0.5, 0.5} and _railCount 2 give a total of 1.5; with no
        // targets the total is 0.
        int railCount = Mathf.Min(_railCount, GetChargeTimes().Length);
        _totalChargeTime = 0;
        for (int i = 0; i < railCount; i++)
        {
            _totalChargeTime += GetChargeTimes()[i];
        }
    }

    private void UpdateIdleState()
    {
        // The first start goes through ResetCharging to clear leftover cycle and timer state, and
        // later starts go straight to StartCharging.
        if (_lobbyGameStartPresenter.IsActive())
        {
            if (!_chargingStarted)
            {
                ResetCharging();
                _chargingStarted = true;
            }
            else
            {
                StartCharging();
            }
        }
    }

    private void StartCharging()
    {
        // Needs at least one target and a non-empty charge-time table, since it reads index 0 of
        // both.
        _rail_state = ChargeState.Charging;
        _chargedCount = 0;
        SetShotLocked(false);
        _currentChargeTime = GetChargeTimes()[0];
        for (int i = 0; i < _railCount; i++)
        {
            _simulatingRails.Add(_pendingRails[i]);
        }
        _chargingAudio.StartPowerup(_pendingRails[0].Root.gameObject);
        _pendingRails[0].ShowChargingEffect();
    }

    private void UpdateChargingState()
    {
        _chargeTimer += Time.deltaTime;

        // A rail finishes once its accumulated time reaches its charge time. Example: charge times
        // {1.0, 0.5} with two rails finish the first after 1.0 s and the second 0.5 s later, then
        // the cycle completes.
        if (_chargeTimer >= _currentChargeTime && _chargedCount < _pendingRails.Count)
        {
            _pendingRails[_chargedCount].ClearMuzzleFlash();
            _pendingRails[_chargedCount].ShowChargedEffect();

            _chargingAudio.EndPowerup(_pendingRails[_chargedCount].Root.gameObject);
            _chargingAudio.StopPowerup(_pendingRails[_chargedCount].Root.gameObject);

            ++_chargedCount;
            _chargeTimer = 0;
            _chargeFraction = 0;

            // Only reaching _railCount completes the cycle and notifies; otherwise the next rail
            // starts charging with its own table entry.
            if (_chargedCount == _railCount)
            {
                CompleteCharging();
                _chargeCompleted();
            }
            else
            {
                _currentChargeTime = GetChargeTimes()[_chargedCount];
                _pendingRails[_chargedCount].ShowChargingEffect();
                _chargingAudio.StartPowerup(_pendingRails[_chargedCount].Root.gameObject);
            }
        }

        // Computed after the possible reset above, so just after a rail finishes it reads 0 and
        // then climbs toward 1.
        _chargeFraction = _chargeTimer / _currentChargeTime;

        // Clamped to the last target, so audio follows the final rail after all are charged; with
        // no targets the index is -1 and the block is skipped.
        int railIndex = Mathf.Min(_chargedCount, GetTargetCount() - 1);

        if (railIndex >= 0)
        {
            // Passes the current rail's elapsed time over the whole cycle's total, so 0.3 s into a
            // rail with a 1.5 s total gives 0.2.
            _chargingAudio.SetChargeRate(_chargeTimer / _totalChargeTime, _pendingRails[railIndex].Root.gameObject);

            if (FirePressed())
            {
                // Starts the looping hold sound only on the press edge; _rail_charging remembers
                // that the button is already held.
                if (!_rail_charging)
                    _chargingAudio.StartLoopingHold(_pendingRails[railIndex].Root.gameObject);
                _rail_charging = true;
            }
            else
                _rail_charging = false;
        }
    }

    /// <summary>
    /// Shared by full charge, early completion from UpdatePendingList, and the end of cooldown.
    /// Rails already reporting Charged keep their effects, and every rail in the cycle has its
    /// powerup sound stopped.
    /// </summary>
    private void CompleteCharging()
    {
        _rail_state = ChargeState.Charged;

        foreach (RailGunWeapon rail in _simulatingRails)
        {
            if (rail.GetState() != ChargeState.Charged)
            {
                rail.ClearMuzzleFlash();
                rail.ShowChargedEffect();
            }
            _chargingAudio.StopPowerup(rail.Root.gameObject);
        }
    }

    private void UpdateChargedState()
    {
        // Reads index 0 without a count check, so the cycle must be non-empty whenever the state
        // is Charged.
        if (CanTargetBeCharged(_simulatingRails[0]))
        {
            if (FirePressed())
            {
                // The shot lock allows one shot per press; releasing fire clears it.
                if (!IsShotLocked())
                {
                    RailGunWeapon firedRail = _simulatingRails[0];

                    _simulatingRails.RemoveAt(0);

                    FireTarget(firedRail);
                    firedRail.ClearMuzzleFlash();

                    SetShotLocked(true);
                    _shotFired();
                    // The last shot returns to Idle so the next call starts a new cycle; otherwise
                    // the fire delay must pass before the next shot.
                    if (_simulatingRails.Count <= 0)
                        ResetState();
                    else
                        StartCooldown();
                }
            }
            else
            {
                SetShotLocked(false);
            }
        }
    }

    private void ResetState()
    {
        // Leaves _chargeTimer and the cycle list as they are; on the path from UpdateChargedState
        // the cycle is already empty.
        _rail_state = ChargeState.Idle;
        _chargedCount = 0;
        _chargeFraction = 0;
    }

    private bool FirePressed()
    {
        return GetMachineControl().fire1 > 0f;
    }

    private void FireTarget(RailGunWeapon rail)
    {
        // Marks the rail with PendingShot and sets the trigger lock.
        rail.PendingShot = true;
        SetTriggerLocked(true);
    }

    private void FindMachineControl(GameObject myPlayerObject)
    {
        // Takes the first component that implements IMachineControl; if none does, the control
        // stays null and HandleFireInput keeps returning early.
        MonoBehaviour[] behaviours = myPlayerObject.GetComponents<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour is IMachineControl)
            {
                SetMachineControl(behaviour as IMachineControl);
                break;
            }
        }
    }

    private void StartCooldown()
    {
        _rail_state = ChargeState.Cooldown;
        // Example: a fire delay of 0.3 at Time.time 10 ends the cooldown at 10.3.
        _cooldownEndTime = Time.time + GetFireDelay();
    }

    private void UpdateCooldownState()
    {
        if (Time.time >= _cooldownEndTime)
        {
            _cooldownEndTime = 0;

            // With rails left, the cycle returns to Charged through CompleteCharging; otherwise it
            // resets to Idle.
            if (_simulatingRails.Count > 0)
                CompleteCharging();
            else
                ResetState();
        }
        else
        {
            // While waiting, the shot lock is cleared on each call, so a button still held when
            // cooldown ends can fire the next rail.
            SetShotLocked(false);
        }
    }

    #endregion Private Methods.
}
