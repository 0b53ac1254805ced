using UnityEngine;

/// <summary>
/// A plasma cannon's shot in flight: it moves in a straight line at its speed plus the shooter's
/// own speed, and each frame casts the stretch it travels. Where it strikes something, or once it
/// has flown its cannon's range or time, it detonates: a shot that may damage has its cannon work
/// out the blast, the others only show its impact. Then it switches itself off (back to its pool).
/// </summary>
internal sealed class PlasmaCannonProjectile : MonoBehaviour
{
    private PlasmaCannonWeapon _weapon;
    private bool _canDamage;
    private Vector3 _origin;
    private Vector3 _velocity;
    private float _flightTime;
    private GameplayRules _rules;
    private TargetLookupTable _machines;
    private FactoryRegistry _cubes;
    private BeamCast.CastContext _context;

    internal void SetProjectileParamaters(bool canDamage, Vector3 origin, Vector3 velocity, PlasmaCannonWeapon weapon, ArenaLayout entityMap,
                                          GameplayRules rules, TargetLookupTable machines, FactoryRegistry cubes, bool isEnemy, int playerId,
                                          bool hasAuthority, Vector3 shooterVelocity)
    {
        _weapon = weapon;
        _canDamage = canDamage;
        _origin = origin;
        _velocity = velocity + shooterVelocity;
        _flightTime = 0f;
        _rules = rules;
        _machines = machines;
        _cubes = cubes;
        _context = new BeamCast.CastContext
        {
            rootContainer = entityMap,
            teamsContainer = rules,
            machinesContainer = machines,
            machineManager = cubes,
            machineLayer = isEnemy ? BeamCast.MachineFocusedLayer : BeamCast.MachineUnfocusedLayer,
            ownerPlayerId = playerId,
            ignoreHintCollider = hasAuthority
        };
        transform.position = origin;
        if (_velocity.sqrMagnitude > 0f)
            transform.rotation = Quaternion.LookRotation(_velocity);
    }

    void Update()
    {
        Vector3 from = transform.position;
        _flightTime += Time.deltaTime;
        Vector3 to = _origin + _velocity * _flightTime;
        BeamCast.CastRequest request = new BeamCast.CastRequest { Origin = from, Direction = to - from, Range = (to - from).magnitude };
        BeamCast.CastResult result = new BeamCast.CastResult();
        if (request.Range > 0f && BeamCast.Cast(ref request, ref _context, ref result))
        {
            Detonate(true, result);
            return;
        }
        transform.position = to;
        if ((to - _origin).magnitude >= _weapon.GetMaxRange() || _flightTime >= _weapon.GetMaxTime())
        {
            result.TargetType = TargetType.Environment;
            result.TargetId = -1;
            result.HitPoint = to;
            result.HitNormal = -_velocity.normalized;
            Detonate(false, result);
        }
    }

    /// <summary>
    /// A direct hit counts on a target with cubes, not when it struck the shooter or a shield, nor
    /// on an ally's machine.
    /// </summary>
    private void Detonate(bool struck, BeamCast.CastResult result)
    {
        bool hitTarget = struck && TargetRules.IsCubeTarget(result.TargetType);
        if (_canDamage)
        {
            bool ally = result.TargetType == TargetType.Player && _machines.HasSlot(TargetType.Player, result.TargetId)
                        && !result.HitSelf && _rules.IsAlly(TargetType.Player, _machines.GetSlot(TargetType.Player, result.TargetId));
            _weapon.DetonateShot(hitTarget, result.HitSelf, result.HitShield || result.TargetShielded, ally, result.HitInfo.Position, result.TargetId,
                                 _origin, result.HitPoint, result.HitNormal, _flightTime, _cubes.GetBus(result.TargetType, result.TargetId), result.TargetType);
        }
        else
        {
            _weapon.SpawnImpactEffects(result.HitPoint, result.HitPoint, result.HitNormal, hitTarget, result.HitSelf, null, result.TargetType, false);
        }
        gameObject.SetActive(false);
    }
}
