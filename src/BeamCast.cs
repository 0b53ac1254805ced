using UnityEngine;

/// <summary>
/// Casts a shot's ray through the battle and tells what it struck: the kind and id of the target
/// (through the root objects of the arena), the point and the surface's normal there, the cube
/// struck, and whether the shot struck its own machine, a fusion shield or a shielded target.
/// </summary>
internal static class BeamCast
{
    /// <summary>
    /// What a friendly weapon's shots can strike: the scenery, the other machines, team bases and
    /// fusion towers, not the local player's machine. An enemy's (focused on the local player)
    /// strike the local player's machine too.
    /// </summary>
    public const int MachineUnfocusedLayer = LayerIds.GroundMask | (1 << LayerIds.machine) | (1 << LayerIds.ixv) | (1 << LayerIds.iyi) | (1 << LayerIds.iyk);
    public const int MachineFocusedLayer = MachineUnfocusedLayer | (1 << LayerIds.ixr);

    /// <summary>
    /// The scenery's layers.
    /// </summary>
    public const int qav = LayerIds.GroundMask;

    private const int MaxPassThrough = 64;
    private static readonly TargetType[] TargetTypes = { TargetType.Player, TargetType.TeamBase, TargetType.FusionTower, TargetType.FusionShield };

    internal struct CastRequest
    {
        public Vector3 Origin;
        public Vector3 Direction;
        public float Range;
    }

    /// <summary>
    /// The battle the ray is cast in, the layers it can strike and who casts it. A cast that
    /// ignores hint colliders passes through the shooter's own machine.
    /// </summary>
    internal struct CastContext
    {
        public ArenaLayout rootContainer;
        public GameplayRules teamsContainer;
        public TargetLookupTable machinesContainer;
        public FactoryRegistry machineManager;
        public GameRules Shields;
        public int machineLayer;
        public int ownerPlayerId;
        public bool ignoreHintCollider;
    }

    internal struct CastResult
    {
        public TargetType TargetType;
        public int TargetId;
        public bool HitSelf;
        public bool HitShield;
        public bool TargetShielded;
        public Vector3 HitPoint;
        public Vector3 HitNormal;
        public gs.gu HitInfo;
        /// <summary>
        /// The ray struck another machine on the shooter's team (a beam heals it).
        /// </summary>
        public bool isFusionHit;
    }

    /// <summary>
    /// True when the ray struck something within its range. A miss leaves the result at the end
    /// of the ray, facing back along it, on the scenery.
    /// </summary>
    public static bool Cast(ref CastRequest request, ref CastContext context, ref CastResult result)
    {
        Vector3 direction = request.Direction.normalized;
        Vector3 origin = request.Origin;
        float range = request.Range;
        GameObject ownMachine = OwnMachine(ref context);
        result = new CastResult();
        result.TargetType = TargetType.Environment;
        result.TargetId = -1;
        result.HitPoint = request.Origin + direction * request.Range;
        result.HitNormal = -direction;

        for (int pass = 0; pass < MaxPassThrough; pass++)
        {
            RaycastHit hit;
            if (!Physics.Raycast(origin, direction, out hit, range, context.machineLayer))
                return false;
            GameObject root = GameUtility.GetRootObject(hit.collider.transform);
            if (context.ignoreHintCollider && root == ownMachine)
            {
                // The next ray starts just inside the collider struck, which it then passes.
                origin = hit.point + direction * 0.001f;
                range -= hit.distance;
                continue;
            }
            result.HitPoint = hit.point;
            result.HitNormal = hit.normal;
            FillTarget(root, hit.collider.gameObject, ownMachine, ref context, ref result);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts the ray; when it strikes, the travelled request is cut to end where it struck.
    /// </summary>
    public static bool DoRayCast(ref CastRequest ray, ref CastRequest travelled, ref CastContext context, ref CastResult result)
    {
        Vector3 origin = ray.Origin;
        Vector3 direction = ray.Direction;
        if (!Cast(ref ray, ref context, ref result))
            return false;
        travelled.Origin = origin;
        travelled.Direction = direction;
        travelled.Range = Vector3.Distance(origin, result.HitPoint);
        return true;
    }

    private static void FillTarget(GameObject root, GameObject struck, GameObject ownMachine, ref CastContext context, ref CastResult result)
    {
        foreach (TargetType targetType in TargetTypes)
        {
            int id = context.rootContainer.GetMachineIndex(targetType, root);
            if (id < 0)
                continue;
            result.TargetType = targetType;
            result.TargetId = id;
            result.HitSelf = targetType == TargetType.Player && root == ownMachine;
            result.HitShield = targetType == TargetType.FusionShield;
            result.TargetShielded = (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                                    && context.Shields != null && context.Shields.IsTargetDisabled(targetType, id);
            result.isFusionHit = targetType == TargetType.Player && !result.HitSelf && context.teamsContainer != null
                                 && IsTeammate(context.teamsContainer, id, context.ownerPlayerId);
            CubeEventBus cubes = context.machineManager != null ? context.machineManager.GetBus(targetType, id) : null;
            TargetingUtility.FindCell(struck, cubes, out result.HitInfo.Position);
            return;
        }
    }

    private static bool IsTeammate(GameplayRules teams, int playerId, int ownerPlayerId)
    {
        int team = teams.GetTeam(TargetType.Player, playerId);
        return team != -1 && team == teams.GetTeam(TargetType.Player, ownerPlayerId);
    }

    /// <summary>
    /// The root of the shooter's machine, found by the owner's machine id.
    /// </summary>
    private static GameObject OwnMachine(ref CastContext context)
    {
        int machineId = context.ownerPlayerId;
        if (context.machinesContainer != null && context.machinesContainer.HasSlot(TargetType.Player, context.ownerPlayerId))
            machineId = context.machinesContainer.GetValue(TargetType.Player, context.ownerPlayerId);
        return context.rootContainer.GetObject(TargetType.Player, machineId);
    }
}
