/*
 * Resolves beam hits against player machines. ResolveShots walks a hit list and groups consecutive
 * hits by owner. For each owner that has a slot and passes the eligibility check, it sorts the
 * filtered hits into destroyed and damaged cubes in two shared scratch lists. ApplyHits then
 * reassigns hit volumes for destroyed cubes and passes both lists to the damage, rigidbody,
 * resolution, filter and notification services. ProcessHitSet sorts a given set by destroyedStage
 * instead, and ResetHitState restores an entity's cubes. Because the scratch lists are reused on
 * every call, calls must not interleave, and a returned list changes on the next call.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

sealed class ShotResolver
{
  IHitNotifier hitNotifier;
  IPlayerStateProvider playerStateProvider;
  IRigidbodyProvider rigidbodyProvider;
  GameplayRules hitStateChecker;
  TargetLookupTable targetLookup;
  FactoryRegistry hitboxGroupProvider;
  BeamHitService hitFilter;
  TargetingTicker rigidbodyDynamics;
  IHitResolver hitResolver;
  CommandBuilder eventDispatcher;
  CubeDestructionService zoneTracker;
  IHitDamageApplier damageApplier;
  GameRules eligibilityChecker;

  [Inject]
  internal IHitNotifier HitNotifier
  {
    private get { return hitNotifier; }
    set { hitNotifier = value; }
  }
  [Inject]
  internal IPlayerStateProvider PlayerStateProvider
  {
    private get { return playerStateProvider; }
    set { playerStateProvider = value; }
  }
  [Inject]
  internal IRigidbodyProvider RigidbodyProvider
  {
    private get { return rigidbodyProvider; }
    set { rigidbodyProvider = value; }
  }
  [Inject]
  internal GameplayRules HitStateChecker
  {
    private get { return hitStateChecker; }
    set { hitStateChecker = value; }
  }
  [Inject]
  internal TargetLookupTable TargetLookup
  {
    private get { return targetLookup; }
    set { targetLookup = value; }
  }
  [Inject]
  internal FactoryRegistry HitboxGroupProvider
  {
    private get { return hitboxGroupProvider; }
    set { hitboxGroupProvider = value; }
  }
  [Inject]
  internal BeamHitService HitFilter
  {
    private get { return hitFilter; }
    set { hitFilter = value; }
  }
  [Inject]
  internal TargetingTicker RigidbodyDynamics
  {
    private get { return rigidbodyDynamics; }
    set { rigidbodyDynamics = value; }
  }
  [Inject]
  internal IHitResolver HitResolver
  {
    private get { return hitResolver; }
    set { hitResolver = value; }
  }
  [Inject]
  internal CommandBuilder EventDispatcher
  {
    private get { return eventDispatcher; }
    set { eventDispatcher = value; }
  }
  [Inject]
  internal CubeDestructionService ZoneTracker
  {
    private get { return zoneTracker; }
    set { zoneTracker = value; }
  }
  [Inject]
  internal IHitDamageApplier DamageApplier
  {
    private get { return damageApplier; }
    set { damageApplier = value; }
  }
  [Inject]
  internal GameRules EligibilityChecker
  {
    private get { return eligibilityChecker; }
    set { eligibilityChecker = value; }
  }

  /// <summary>
  /// Hits are grouped by consecutive runs of the same ownerID value, so the list should be ordered by
  /// machine; a machine that reappears later is handled as a separate run. An empty list still
  /// calls ApplyHits once with a null group, which returns false.
  /// </summary>
  public bool ResolveShots(List<BeamHit> hits,int shooterId,TargetType shooterType)
  {
    // result becomes true as soon as any group's ApplyHits returns true, which happens when that
    // group's machine slot is the local player.
    bool result=false;
    destroyedCubes.Clear();
    damagedCubes.Clear();
    int machineId=-1;
    // machineCubes stays null for an owner with no slot or one that fails the eligibility check,
    // so CollectHit ignores that owner's hits and ApplyHits skips the group.
    CubeEventBus machineCubes=null;
    if (hits.Count>0)
    {
      BeamHit hit=hits[0];
      machineId=hit.ownerID;
      if (TargetLookup.HasSlot(TargetType.Player, machineId))
      {
        int slot = TargetLookup.GetSlot(TargetType.Player, machineId);
        if (EligibilityChecker.Exists(TargetType.Player,slot))
        {
          machineCubes=HitboxGroupProvider.Resolve(TargetType.Player, machineId);
          CollectHit(machineCubes, hit);
        }
      }
    }
    // The loop starts at 1 because the first hit was handled above. Each change of ownerID closes
    // the previous group.
    for (int i=1;i<hits.Count;i++)
    {
      BeamHit hit=hits[i];
      if (hit.ownerID==machineId)
      {
        CollectHit(machineCubes, hit);
      }
      else
      {
        // The previous group must be applied before the scratch lists are cleared for the new
        // owner, because ApplyHits reads them. For example, owners 5, 5, 7, 5 give three ApplyHits
        // calls: one for 5 with two hits, one for 7 and one for 5 again.
        if (ApplyHits(shooterId, machineId, machineCubes,shooterType))
        {
          result=true;
        }
        machineId=hit.ownerID;
        machineCubes=null;
        destroyedCubes.Clear();
        damagedCubes.Clear();
        if (TargetLookup.HasSlot(TargetType.Player, machineId))
        {
          int slot = TargetLookup.GetSlot(TargetType.Player, machineId);
          if (EligibilityChecker.Exists(TargetType.Player, slot))
          {
            machineCubes=HitboxGroupProvider.Resolve(TargetType.Player, machineId);
            CollectHit(machineCubes, hit);
          }
        }
      }
    }
    // This applies the last open group, which the loop never closes.
    if (ApplyHits(shooterId, machineId, machineCubes,shooterType))
    {
      result=true;
    }
    return result;
  }
  /// <summary>
  /// Sorts a filtered hit into destroyed or damaged, using whether simulateDestroyStage has reached aazn.
  /// </summary>
  void CollectHit(CubeEventBus machineCubes,BeamHit hit)
  {
    if (machineCubes!=null)
    {
      // The block at chunkBlockIndex is mapped to its placed cube. Only hits for which
      // HitFilter.ifv returns true are kept.
      CubeEntity item=machineCubes.GetChunkBlock(hit.chunkBlockIndex).GetPlacedCube();
      if (HitFilter.ifv(hit.ownerID, item, hit.damage))
      {
        if (item.simulateDestroyStage==item.aazn)
        {
          destroyedCubes.Add(item);
        }
        else
        {
          damagedCubes.Add(item);
        }
      }
    }
  }
  /// <summary>
  /// Shared scratch lists, presized to 100. CollectHit or ProcessHitSet fills them, and ApplyHits
  /// and the services it calls read them.
  /// </summary>
  FasterList<CubeEntity> destroyedCubes=new FasterList<CubeEntity>(100);
  FasterList<CubeEntity> damagedCubes=new FasterList<CubeEntity>(100);
  /// <summary>
  /// Returns the IsLocalPlayer result for the machine's slot, or false when there is no cube group or no
  /// rigidbody.
  /// </summary>
  bool ApplyHits(int shooterId,int machineId,CubeEventBus machineCubes,TargetType shooterType)
  {
    if (machineCubes==null)
    {
      return false;
    }
    Rigidbody rigidbody=RigidbodyProvider.GetRigidbody(TargetType.Player,machineId);
    if (rigidbody==null)
    {
      return false;
    }
    int slot = TargetLookup.GetSlot(TargetType.Player, machineId);
    // The same flag is passed to QueueTargets and returned to ResolveShots.
    bool flag=HitStateChecker.IsLocalPlayer(TargetType.Player,slot);
    // Reassignment can remove orphaned cubes from destroyedCubes, so the services called below
    // only see destroyed cubes that found a new volume.
    if (destroyedCubes.Count>0)
    {
      ReassignHitVolumes(destroyedCubes,machineCubes,machineId);
    }
    // This runs even when nothing was destroyed, in which case it gets an empty list.
    DamageApplier.lod(shooterId,shooterType,slot,destroyedCubes);
    MovementState movementState=PlayerStateProvider.GetMovementState(TargetType.Player,machineId);
    RigidbodyDynamics.QueueTargets(rigidbody,destroyedCubes,flag,movementState,TargetType.Player);
    HitResolver.Resolve(rigidbody,destroyedCubes,damagedCubes,machineId,TargetType.Player);
    HitFilter.OnCubesHit(destroyedCubes,damagedCubes,TargetType.Player,machineId);
    HitNotifier.gij(shooterId,slot,destroyedCubes,damagedCubes,shooterType);
    // simulateDestroyStage is zeroed after every consumer has seen this batch, so the next batch starts from zero.
    for (int i=0;i<destroyedCubes.Count;i++)
    {
      destroyedCubes[i].simulateDestroyStage=0;
    }
    for (int i=0;i<damagedCubes.Count;i++)
    {
      damagedCubes[i].simulateDestroyStage=0;
    }
    return flag;
  }
  /// <summary>
  /// Restores every cube of the entity: destroyedStage goes back to aazn and the other counters are cleared.
  /// </summary>
  public void ResetHitState(TargetType type,int entityId)
  {
    // There is no null check, so the entity must resolve to a cube group.
    CubeEventBus machineCubes=HitboxGroupProvider.Resolve(type,entityId);
    HashSet<CubeEntity> hashSet = machineCubes.GetReplacementBlocks();
    HashSet<CubeEntity>.Enumerator enumerator=hashSet.GetEnumerator();
    while (enumerator.MoveNext())
    {
      CubeEntity current=enumerator.Current;
      current.destroyedStage=current.aazn;
      current.aazu=0;
      current.simulateDestroyStage=0;
      current.aazo=0;
      current.abao().upr=false;
    }
  }
  /// <summary>
  /// Cubes with destroyedStage at zero count as destroyed and the rest as damaged, and destroyedStage is then reset to
  /// aazn for all of them. The returned list is the shared scratch list.
  /// </summary>
  internal FasterList<CubeEntity> ProcessHitSet(HashSet<CubeEntity> hitbox,TargetType type,int entityId)
  {
    CubeEntity item;
    CubeEventBus machineCubes=HitboxGroupProvider.Resolve(type,entityId);
    // Clearing here discards anything left by ResolveShots in the same shared lists.
    destroyedCubes.Clear();
    damagedCubes.Clear();
    HashSet<CubeEntity>.Enumerator enumerator=hitbox.GetEnumerator();
    while (enumerator.MoveNext())
    {
      item=enumerator.Current;
      if (item.destroyedStage==0)
      {
        destroyedCubes.Add(item);
      }
      else
      {
        damagedCubes.Add(item);
      }
      item.destroyedStage=item.aazn;
    }
    Rigidbody rigidbody=RigidbodyProvider.GetRigidbody(type, entityId);
    int slot = TargetLookup.GetSlot(type, entityId);
    bool flag=HitStateChecker.IsLocalPlayer(TargetType.Player, slot);
    MovementState movementState=PlayerStateProvider.GetMovementState(type,entityId);
    // Unlike ApplyHits, reassignment and ApplyTargets run only when something was destroyed, and
    // neither the damage applier nor the notifier is called.
    if (destroyedCubes.Count>0)
    {
      ReassignHitVolumes(destroyedCubes,machineCubes,entityId);
      RigidbodyDynamics.ApplyTargets(rigidbody,destroyedCubes,flag,movementState,type);
    }
    HitResolver.Resolve(rigidbody,destroyedCubes,damagedCubes,entityId,type);
    HitFilter.OnCubesHit(destroyedCubes,damagedCubes,type,entityId);
    return destroyedCubes;
  }
  /// <summary>
  /// For each destroyed cube, this calls uqd on the cube and on every volume whose upr is false,
  /// and keeps the one with the smallest uqa. A cube with such a volume gets it through upz, has
  /// upr cleared and has its game object reactivated. A cube without one is orphaned. For example,
  /// eligible volumes with uqa 4 and 2 pick the second.
  /// </summary>
  void ReassignHitVolumes(FasterList<CubeEntity> localCubes,CubeEventBus machineBlocks,int entityId)
  {
    for (int i=0;i<localCubes.Count;i++)
    {
      CubeEntity cube=localCubes[i];
      FasterList<HitVolume> volumes=cube.abao().uqj();
      // num starts at int.MaxValue so the first eligible volume always becomes the candidate.
      // Because the comparison is strict, a tie keeps the earlier index.
      int num=int.MaxValue;
      int num2=-1;
      for (int j=0;j<volumes.Count;j++)
      {
        HitVolume volume=volumes[j];
        if (!volume.upr)
        {
          cube.abao().uqd(volume);
          volume.uqd(cube.abao());
          if (volume.uqa()<num)
          {
            num=volumes[j].uqa();
            num2=j;
          }
        }
      }
      if (num2!=-1)
      {
        machineBlocks.__nb18431f49a0df3c93cbeddbb(cube);
        cube.abao().upz(volumes[num2]);
        cube.abao().upr=false;
        GameObject gameObject=machineBlocks.GetGameObject(cube.GridPosition);
        if (gameObject!=null)
        {
          gameObject.SetActive(true);
        }
      }
      else
      {
        // An orphaned cube has both stages zeroed, is then removed from the caller's list and is
        // reported to HitFilter.igb with a null second list.
        orphanedCubes.Add(cube);
        cube.destroyedStage=0;
        cube.simulateDestroyStage=0;
      }
    }
    // Removal waits until after the scan so that localCubes is not changed while it is being
    // indexed.
    for (int i=orphanedCubes.Count-1;i>=0;i--)
    {
      localCubes.UnorderredRemove(orphanedCubes[i]);
    }
    if (orphanedCubes.Count>0)
    {
      HitFilter.igb(orphanedCubes,null,TargetType.Player,entityId);
    }
    // The list is cleared so that the shared orphan list starts empty on the next call.
    orphanedCubes.Clear();
  }
  FasterList<CubeEntity> orphanedCubes=new FasterList<CubeEntity>();
}
