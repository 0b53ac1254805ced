/*
 * Locks onto an enemy player by raycasting from the screen centre on every UpdateLock call. The
 * lock level rises from 1 to 3 while the aim stays on the target, and each change is broadcast
 * through SendLockState. Registered launchers share one mana pool and one cooldown, and CanFire
 * lets them fire in turn. The first launcher added sets the mana and timing values, and the
 * launcher count picks the delay from the static table. SetLockDelays must be called before
 * AddTarget or RemoveTarget, since both index that table.
 */
using UnityEngine;

internal partial class TargetLockController : ITargetLockController {
    /// <summary>
    /// Static, so every instance reads and writes the same sensitivity.
    /// </summary>
    public static float MouseSensitivity;
    IMachineControl _userInput;
    ArenaLayout _arenaLayout;
    TargetLookupTable _targetLookup;
    GameplayRules _gameplayRules;
    TargetingFeedback _targetingFeedback;
    CommandBuilder _commandBuilder;
    /// <summary>
    /// The order of this list is the firing rotation that CanFire walks through.
    /// </summary>
    private System.Collections.Generic.List<RocketLauncherController> _launchers = new System.Collections.Generic.List<RocketLauncherController>();
    int _nextLauncherIndex;
    float _currentLockDelay;
    /// <summary>
    /// Counts down by Time.deltaTime in UpdateLock. Firing is allowed once it reaches zero or
    /// below.
    /// </summary>
    float _lockCooldown;
    float _lockRange;
    float _mana;
    float _maxMana;
    float _manaCostPerRocket;
    float _manaGainPerSecond;
    float _lockStepTime;
    bool _isTracking;
    bool _fullLock;
    /// <summary>
    /// Like _fullLockExpiry and _switchTargetTime, this holds an absolute Time.time value, not a
    /// duration.
    /// </summary>
    float _nextLockStepTime;
    float _fullLockReleaseTime;
    float _fullLockExpiry;
    float _changeLockTime;
    int _targetNetworkId;
    int _targetLocalId;
    Transform _targetTransform;
    bool _isRecharging;
    int _lockFilter;
    /// <summary>
    /// The player currently seen at the screen centre in place of the tracked one. It is used to
    /// require a steady aim before the lock switches.
    /// </summary>
    int _candidateLocalId;
    bool _isSwitchingTarget;
    float _switchTargetTime;
    /// <summary>
    /// Shared by all instances and indexed by launcher count minus one, clamped to the last entry.
    /// It needs at least one entry.
    /// </summary>
    static float[] s_lockDelays;
    /// <summary>
    /// Computed once when the instance is created, from the screen size at that moment.
    /// </summary>
    Vector3 _screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
    float _speed;
    bool _isLocking;
    bool _isLocked;
    int _lockLevel;
    /// <summary>
    /// Each event starts with an empty delegate, so invoking it needs no null check, even after
    /// every handler has been removed.
    /// </summary>
    System.Action _onTargetsEmpty = delegate { };
    System.Action _onTargetAdded = delegate { };
    System.Action _onTargetLocked = delegate { };

    public TargetLockController(ArenaLayout arenaLayout, TargetLookupTable targetLookup, GameplayRules gameplayRules, TargetingFeedback targetingFeedback, CommandBuilder commandBuilder)
    {
        _arenaLayout = arenaLayout;
        _targetLookup = targetLookup;
        _gameplayRules = gameplayRules;
        _targetingFeedback = targetingFeedback;
        _commandBuilder = commandBuilder;
        _isTracking = false;
    }

    /// <summary>
    /// Synchronized locks the instance for the duration of each add or remove.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void AddOnTargetsEmpty(System.Action value)
    {
        _onTargetsEmpty += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveOnTargetsEmpty(System.Action value)
    {
        _onTargetsEmpty -= value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void AddOnTargetAdded(System.Action value)
    {
        _onTargetAdded += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveOnTargetAdded(System.Action value)
    {
        _onTargetAdded -= value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void AddOnTargetLocked(System.Action value)
    {
        _onTargetLocked += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveOnTargetLocked(System.Action value)
    {
        _onTargetLocked -= value;
    }

    public static float[] GetLockDelays()
    {
        return s_lockDelays;
    }

    public static void SetLockDelays(float[] list)
    {
        s_lockDelays = list;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float Speed()
    {
        return _speed;
    }

    public void SetSpeed(float speed)
    {
        _speed = speed;
    }

    /// <summary>
    /// Gives the fraction of the pool that is full. For example, 50 mana out of 100 gives 0.5.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public float LockProgress()
    {
        return _mana / _maxMana;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int TargetCount()
    {
        return _launchers.Count;
    }

    /// <summary>
    /// Returns how many rockets the current mana can pay for. With 75 mana at 20 per rocket, that
    /// is Floor(3.75) = 3. It is 0 when no launcher is registered.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int CurrentTargetIndex()
    {
        int chargeState;

        if (_launchers.Count == 0)
        {
            chargeState = 0;
        }
        else
        {
            chargeState = (int)Mathf.Floor(_mana / _manaCostPerRocket);
        }

        return chargeState;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetMouseSensitivity()
    {
        return MouseSensitivity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetMouseSensitivity(float value)
    {
        MouseSensitivity = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool CanLock() {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocking()
    {
        return _isLocking;
    }

    public void SetIsLocking(bool value)
    {
        _isLocking = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked()
    {
        return _isLocked;
    }

    public void SetIsLocked(bool value)
    {
        _isLocked = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int LockLevel()
    {
        return _lockLevel;
    }

    public void SetLockLevel(int level)
    {
        _lockLevel = level;
    }

    /// <summary>
    /// Only the first launcher sets the shared mana and timing values. Launchers added later use
    /// them unchanged, and only the first raises _onTargetAdded. Mana starts full. Because the step
    /// time is half the lock time, a 2 s lock time reaches level 2 after 1 s and level 3 after 2 s
    /// of steady aim.
    /// </summary>
    public void AddTarget(ActionContext context)
    {
        RocketLauncherController launcher = context as RocketLauncherController;

        if (TargetCount() == 0)
        {
            _maxMana = launcher.GetMaximumMana();
            _manaCostPerRocket = launcher.GetManaCostPerRocket();
            _manaGainPerSecond = launcher.GetManaGainPerSecond();
            _mana = _maxMana;
            _lockStepTime = launcher.GetLockTime() / 2.0f;
            _fullLockReleaseTime = launcher.GetFullLockReleaseTime();
            _changeLockTime = launcher.GetChangeLockTime();
            _lockRange = launcher.GetEffectiveRange();
            _onTargetAdded();
        }

        _launchers.Add(launcher);
        UpdateLockDelay();
    }

    /// <summary>
    /// Removing the last launcher sends a level-0 notification, but only when the level was
    /// nonzero. It also empties the pool and raises _onTargetsEmpty. The following UpdateLockDelay
    /// then clamps its index to 0.
    /// </summary>
    public void RemoveTarget(ActionContext context)
    {
        if (_launchers.Contains(context as RocketLauncherController))
        {
            _launchers.Remove(context as RocketLauncherController);
        }

        if (TargetCount() == 0)
        {
            if (LockLevel() != 0)
            {
                SetLockLevel(0);
                SendLockState();
            }
            _mana = 0;
            _onTargetsEmpty();
        }

        UpdateLockDelay();
    }

    public void SetLockFilter(int filter)
    {
        _lockFilter = filter;
    }

    /// <summary>
    /// Mana must exceed the cost strictly, so 20 mana at a cost of 20 cannot fire. Only the
    /// launcher at _nextLauncherIndex is accepted, so the other launchers get false on this call.
    /// </summary>
    public virtual bool CanFire(ActionContext context)
    {
        if (_lockCooldown <= 0 && _mana > _manaCostPerRocket)
        {
            if (_nextLauncherIndex >= _launchers.Count)
            {
                _nextLauncherIndex = 0;
            }

            if (context == _launchers[_nextLauncherIndex])
            {
                // The network id of the target is handed to the launcher only under a full lock.
                _launchers[_nextLauncherIndex].SetLockActive(_fullLock);

                if (_fullLock)
                {
                    _launchers[_nextLauncherIndex].SetTargetCount(_targetNetworkId);
                }

                ++_nextLauncherIndex;
                SetIsLocked(true);
                SetIsLocking(true);
                // Each shot restarts the cooldown from the delay chosen for the current launcher
                // count, and it spends one rocket's worth of mana.
                _lockCooldown = _currentLockDelay;
                _mana -= _manaCostPerRocket;
                _onTargetLocked();
                return true;
            }
        }

        return false;
    }

    public void PostLock()
    {
    }

    /// <summary>
    /// Without an IMachineControl on the owner nothing advances, not even the cooldown. IsLocked is
    /// cleared on every call, so it stays true only between a successful CanFire and the next
    /// update.
    /// </summary>
    public virtual void UpdateLock(GameObject owner)
    {
        if (_userInput == null)
        {
            FindUserInput(owner);
        }

        if (_userInput == null)
        {
            return;
        }

        _lockCooldown -= Time.deltaTime;

        if (_userInput.fire1 < 0.1f)
        {
            SetIsLocking(false);
        }

        SetIsLocked(false);

        if (TargetCount() > 0)
        {
            // The first call below maximum only sets the recharge flag, and mana starts to grow on
            // the next call. At 10 per second and a 0.1 s frame, each frame adds 1, and the pool
            // is capped at the maximum when the flag clears.
            if (_mana < _maxMana || _isRecharging)
            {
                if (!_isRecharging)
                {
                    _isRecharging = true;
                }
                else
                {
                    _mana += Time.deltaTime * _manaGainPerSecond;

                    if (_mana >= _maxMana)
                    {
                        _mana = _maxMana;
                        _isRecharging = false;
                    }
                }
            }
        }

        UpdateTargetting();
    }

    public void CompleteLockProgress()
    {
        _mana = _maxMana;
    }

    /// <summary>
    /// With a table of {1.0, 0.8, 0.6} and five launchers, the index is Clamp(4, 0, 2) = 2, which
    /// gives 0.6. A running cooldown is only ever shortened to the new delay, never lengthened.
    /// </summary>
    private void UpdateLockDelay()
    {
        int index = Mathf.Clamp(_launchers.Count - 1, 0, GetLockDelays().Length - 1);
        _currentLockDelay = GetLockDelays()[index];

        if (_lockCooldown > _currentLockDelay)
        {
            _lockCooldown = _currentLockDelay;
        }
    }

    private void FindUserInput(GameObject owner)
    {
        _userInput = owner.GetComponent<IMachineControl>();
    }

    /// <summary>
    /// Has three states. While not tracking, an enemy player hit by the centre ray within range is
    /// acquired at level 1. A tracked transform that has been destroyed compares equal to null and
    /// resets the lock. Otherwise the lock is checked for hold and switch.
    /// </summary>
    private void UpdateTargetting()
    {
        if (TargetCount() == 0)
        {
            return;
        }

        int targetLocalID;

        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        RaycastHit hitInfo;
        bool hit = Physics.Raycast(ray.origin, ray.direction, out hitInfo, _lockRange, LayerIds.Targeting);
        if (!_isTracking)
        {
            if (hit)
            {
                TargetType layerType = TargetRules.GetTargetType(hitInfo.collider.gameObject.layer);

                if (layerType == TargetType.Player)
                {
                    Transform tempTransform = hitInfo.collider.gameObject.transform;
                    GameObject tempGO = GameUtility.GetRootObject(tempTransform);
                    int localID = _arenaLayout.GetMachineIndex(TargetType.Player, tempGO);
                    int networkID = _targetLookup.GetSlot(TargetType.Player, localID);

                    // An ally (or the local player) is never tracked.
                    if (!_gameplayRules.IsAlly(TargetType.Player, networkID))
                    {
                        _targetTransform = tempTransform;
                        _targetNetworkId = networkID;
                        _targetLocalId = localID;
                        _nextLockStepTime = Time.time + _lockStepTime;
                        _isTracking = true;
                        SetLockLevel(1);
                        SendLockState();
                        _targetingFeedback.OnStartedTargeting(_targetTransform.position);
                    }
                }
            }
        }
        else if (_targetTransform == null)
        {
            ResetLock();
        }
        else if (IsTargetStillLocked(_targetTransform.position) && hit)
        {
            TargetType layerType = TargetRules.GetTargetType(hitInfo.collider.gameObject.layer);

            if (layerType == TargetType.Player)
            {
                Transform tempTransform = hitInfo.collider.gameObject.transform;
                GameObject tempGO = GameUtility.GetRootObject(tempTransform);
                targetLocalID = _arenaLayout.GetMachineIndex(TargetType.Player, tempGO);

                if (targetLocalID != _targetLocalId)
                {
                    // A different player must stay under the crosshair until _changeLockTime has
                    // passed. With a value of 0.5 and the aim moving at t = 10, the reset comes on
                    // the first update at or after t = 10.5. The new player is acquired on the
                    // next update after that.
                    if (!_isSwitchingTarget || _candidateLocalId != targetLocalID)
                    {
                        _isSwitchingTarget = true;
                        _switchTargetTime = Time.time + _changeLockTime;
                        _candidateLocalId = targetLocalID;
                    }
                    else if (Time.time >= _switchTargetTime)
                    {
                        ResetLock();
                    }
                }
                else
                {
                    _isSwitchingTarget = false;
                }
            }
            else
            {
                _isSwitchingTarget = false;
            }
        }
    }

    /// <summary>
    /// The target counts as blocked when the ray towards it first hits a non-player or a different
    /// player. A ray that hits nothing counts as clear. A dot product above 0.996 means the aim is
    /// within about 5 degrees of the target.
    /// </summary>
    private bool IsTargetStillLocked(Vector3 point)
    {
        _targetingFeedback.OnStartedTargeting(_targetTransform.position);
        bool check = false;
        Vector3 direction;
        float dot;

        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        direction = _targetTransform.position - ray.origin;
        direction = direction.normalized;
        Vector3 cameraDir = ray.direction;
        dot = Vector3.Dot(cameraDir.normalized, direction);
        check = false;
        RaycastHit hitInfo;
        bool hit = Physics.Raycast(ray.origin, direction, out hitInfo, _lockRange, LayerIds.Targeting);
        if (hit)
        {
            TargetType layerType = TargetRules.GetTargetType(hitInfo.collider.gameObject.layer);

            if (layerType == TargetType.Player)
            {
                Transform tempTransform = hitInfo.collider.gameObject.transform;
                GameObject tempGO = GameUtility.GetRootObject(tempTransform);
                int index = _arenaLayout.GetMachineIndex(TargetType.Player, tempGO);

                if (index != _targetLocalId)
                {
                    check = true;
                }
            }
            else
            {
                check = true;
            }
        }

        // The level rises by at most one per call, and only once Time.time has strictly passed the
        // step time. At level 3, the expiry is pushed forward on every aimed frame, so the grace
        // period counts from the last frame the target was aimed at.
        if (!check && dot > 0.996)
        {
            if (LockLevel() < 3 && Time.time > _nextLockStepTime)
            {
                _nextLockStepTime = Time.time + _lockStepTime;
                SetLockLevel(LockLevel() + 1);
                SendLockState();
            }

            if (LockLevel() == 3)
            {
                _fullLock = true;
                _fullLockExpiry = Time.time + _fullLockReleaseTime;
            }

            return true;
        }
        else if (!check && Time.time < _fullLockExpiry)
        {
            return true;
        }

        ResetLock();
        return false;
    }

    private void ResetLock()
    {
        _isTracking = _fullLock = _isSwitchingTarget = false;
        SetLockLevel(0);
        SendLockState();
    }

    /// <summary>
    /// _targetNetworkId is not cleared by ResetLock, so a level-0 notification carries the id of
    /// the target that was last tracked.
    /// </summary>
    private void SendLockState()
    {
        var stateData = new LockOnData(_lockFilter, _targetNetworkId, LockLevel());
        var state = _commandBuilder.Build<LockOnNotificationCommand>();
        state.Inject(stateData);
        state.Execute();
    }
}
