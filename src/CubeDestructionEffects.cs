/*
 * Turns beam hits on cube-built targets into damage, hidden blocks and pooled particle effects.
 * ApplyHits walks the hits in runs that share an owner. For each run, FillBlocks damages the hit
 * blocks and sorts them into two shared lists, and DoEffectFlush collects detached cubes, decides
 * whether the target is finished and hands one DestructionContext to the injected targeting,
 * impact, beam and destruction services. SpawnEffectsForCubes batches cubes so that large losses
 * spawn few particle objects. LoadEffectPrefabs must run before framework initialization, and the
 * spawn-message subscription lasts from injection until framework destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed partial class CubeDestructionEffects : IInjectionListener, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    private GameObject deadCubePrefabPlayer;
    private GameObject protoniumDestroy;
    private GameObject protoniumDestroy_E;
    private GameObject protoniumDestroy_N;
    private GameObject debrisPrefabPlayer;

    /// <summary>
    /// Scratch lists shared by FillBlocks, DoEffectFlush and the flush helpers. They hold one
    /// owner's blocks at a time and are cleared whenever ApplyHits moves to a new owner. The
    /// DestructionContext stores these same list references.
    /// </summary>
    private FasterList<CubeEntity> mCtvcBlocks = new FasterList<CubeEntity>(100);
    private FasterList<CubeEntity> mOtherBlocks = new FasterList<CubeEntity>(100);

    [Inject] public TargetLookupTable Targets { private get; set; }
    [Inject] public IPlayerStateProvider TargetPositions { private get; set; }
    [Inject] public PrefabRegistry Prefabs { private get; set; }
    [Inject] public CubeDestructionService Destruction { private get; set; }
    [Inject] public GameObjectPool Pool { private get; set; }
    [Inject] public GameEventSource Messages { private get; set; }
    [Inject] public CommandBuilder Builder { private get; set; }
    [Inject] public BeamHitService Solver { private get; set; }
    [Inject] public TargetingTicker Damage { private get; set; }
    [Inject] public IHitResolver Impacts { private get; set; }
    [Inject] public IRigidbodyProvider BodyLocator { private get; set; }
    [Inject] public GameplayRules Rules { private get; set; }
    [Inject] public FactoryRegistry Entities { private get; set; }
    [Inject] public GameRules Validator { private get; set; }
    [Inject] internal CubeCollector Cubes { private get; set; }
    [Inject] internal IHitDamageApplier Load { private get; set; }
    [Inject] internal CubeDamageHandler CubeDamage { private get; set; }

    void IInjectionListener.OnDependenciesInjected()
    {
        // Subscribing here rather than in a constructor is needed because Messages is only set
        // once injection is done; OnFrameworkDestroyed removes the handler.
        Messages.Subscribe(new Action<PlayerSpawnedMessage>(OnLocalClientShrinkableCubeReadyCallback));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Messages.Unsubscribe(new Action<PlayerSpawnedMessage>(OnLocalClientShrinkableCubeReadyCallback));
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Reads the prefab fields, so LoadEffectPrefabs must have run first or the .name access
        // throws. Each pool is keyed by prefab name, and later Pool.Use calls for that key pass
        // the same factory.
        Pool.Preallocate(deadCubePrefabPlayer.name, 50,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, deadCubePrefabPlayer, true, true));

        Pool.Preallocate(protoniumDestroy.name, 20,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy, true, true));
        Pool.Preallocate(protoniumDestroy_E.name, 20,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy_E, true, true));
        Pool.Preallocate(protoniumDestroy_N.name, 20,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy_N, true, true));
        Pool.Preallocate(debrisPrefabPlayer.name, 50,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, debrisPrefabPlayer, true, true));
        Pool.Preallocate(Prefabs.explosionPrefab.name, 4,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, Prefabs.explosionPrefab, true, true));
    }

    public void LoadEffectPrefabs(DeadCubeEffectData deadCubeEffectData)
    {
        deadCubePrefabPlayer = deadCubeEffectData.deadCubePrefabPlayer;
        protoniumDestroy = deadCubeEffectData.protoniumDestroy;
        protoniumDestroy_E = deadCubeEffectData.protoniumDestroy_E;
        protoniumDestroy_N = deadCubeEffectData.protoniumDestroy_N;
        debrisPrefabPlayer = deadCubeEffectData.debrisPrefabPlayer;
    }

    /// <summary>
    /// Processes hits in runs of consecutive entries with the same ownerID and ends each run with
    /// one DoEffectFlush. Owners A, A, B, A therefore flush A, then B, then A again. Returns true
    /// if any flushed owner is the local player. With no hits, the final flush gets a null owner
    /// and returns false.
    /// </summary>
    public bool ApplyHits(List<BeamHit> hits, int shooterId, float time,
        TargetType targetType)
    {
        int ownerId;
        CubeEventBus owner;
        int shooterSlot, i;
        bool anyLocal;
        anyLocal = false;

        mCtvcBlocks.Clear();
        mOtherBlocks.Clear();

        // The shooter's player slot becomes the team argument of FillBlocks and the localTeamID of
        // DoEffectFlush.
        shooterSlot = Targets.GetSlot(TargetType.Player, shooterId);
        ownerId = -1;
        owner = null;

        if (hits.Count > 0)
        {
            BeamHit firstHit = hits[0];
            ownerId = firstHit.ownerID;
            // If the owner has no slot or fails the Validator check, owner stays null, so its hits
            // are skipped and its flush returns false.
            if (Targets.HasSlot(targetType, ownerId))
            {
                int slot = Targets.GetSlot(targetType, ownerId);
                if (Validator.Exists(targetType, slot))
                {
                    owner = Entities.Resolve(targetType, ownerId);
                    FillBlocks(owner, firstHit, time, shooterSlot);
                }
            }
        }

        for (i = 1; i < hits.Count; i++)
        {
            BeamHit hit = hits[i];
            if (hit.ownerID == ownerId)
            {
                FillBlocks(owner, hit, time, shooterSlot);
            }
            else
            {
                // Flushes the previous owner before the shared lists are cleared for the new one.
                if (DoEffectFlush(shooterSlot, ownerId, owner, targetType))
                    anyLocal = true;
                ownerId = hit.ownerID;
                owner = null;
                mCtvcBlocks.Clear();
                mOtherBlocks.Clear();

                if (Targets.HasSlot(targetType, ownerId))
                {
                    int slot = Targets.GetSlot(targetType, ownerId);
                    if (Validator.Exists(targetType, slot))
                    {
                        owner = Entities.Resolve(targetType, ownerId);
                        FillBlocks(owner, hit, time, shooterSlot);
                    }
                }
            }
        }

        // Flushes the last run, which the loop never closes.
        if (DoEffectFlush(shooterSlot, ownerId, owner, targetType))
            anyLocal = true;

        return anyLocal;
    }

    /// <summary>
    /// Group size follows the cube count: under 50 gives 10, under 200 gives 20, under 1000 gives
    /// 100, and otherwise a tenth of the count. For example, 250 cubes give groups starting at 0,
    /// 100 and 200 with sizes 100, 100 and 50, while 1500 cubes give ten groups of 150.
    /// </summary>
    public void SpawnEffectsForCubes(FasterList<CubeEntity> cubes, Rigidbody body, TargetType targetType,
        int ownerId)
    {
        int groupCount, cubeCount, groupSize;
        CubeEntity groupStart;
        // IGetDestroyGPUParticleUtil compares the damaged target's team with the local player's
        // team to pick the particle variant for bases and towers.
        int damageTeamBaseId = Rules.GetTeam(targetType, ownerId);
        int ActiveTeamBaseId = Rules.GetTeam(TargetType.Player, Rules.GetLocalPlayerId());

        cubeCount = cubes.Count();
        if (cubeCount == 0)
            return;

        bool fewCubes = false;
        if (cubeCount < 50)
        {
            groupSize = 10;
            fewCubes = true;
        }
        else if (cubeCount < 200)
        {
            groupSize = 20;
        }
        else if (cubeCount < 1000)
        {
            groupSize = 100;
        }
        else
        {
            groupSize = cubeCount / 10;
        }

        groupCount = 0;
        if (fewCubes)
        {
            groupStart = null;
            foreach (CubeEntity cube in cubes)
            {
                // In the small-count path, each non-chassis cube of a target that is not a team
                // base or fusion tower gets its own debris effect and joins no group.
                if (targetType != TargetType.TeamBase && targetType != TargetType.FusionTower &&
                    cube.GetCubeData().category != CubeCategory.Chassis)
                {
                    AddShrinkEffectUnit(cube, body, targetType);
                    continue;
                }

                if (groupStart == null)
                    groupStart = cube;
                groupCount++;
                // A full group emits one effect, and counting restarts at the next grouped cube.
                if (groupCount == groupSize)
                {
                    if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                        AddShrinkEffectSolo(cube, body, targetType, ActiveTeamBaseId, damageTeamBaseId);
                    else
                        AddShrinkEffectUnit(groupStart, groupSize, body, targetType, ActiveTeamBaseId, damageTeamBaseId);

                    groupStart = null;
                    groupCount = 0;
                }
            }

            // Emits the leftover partial group. For example, 23 grouped cubes give two groups of
            // 10 and a final group of 3.
            if (groupStart != null)
            {
                if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                    AddShrinkEffectSolo(groupStart, body, targetType, ActiveTeamBaseId, damageTeamBaseId);
                else
                    AddShrinkEffectUnit(groupStart, groupCount, body, targetType, ActiveTeamBaseId, damageTeamBaseId);
            }
        }
        else
        {
            // Here groupCount is the index of the next group's first cube. Mathf.Min shortens the
            // last group so it stays inside the list.
            while (groupCount < cubeCount)
            {
                int count = Mathf.Min(groupSize, cubeCount - groupCount);
                if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                    AddShrinkEffectSolo(cubes[groupCount], body, targetType, ActiveTeamBaseId, damageTeamBaseId);
                else
                    AddShrinkEffectUnit(cubes[groupCount], count, body, targetType, ActiveTeamBaseId, damageTeamBaseId);
                groupCount += groupSize;
            }
        }
    }

    public GameObject SpawnExplosionAt(Vector3 pos)
    {
        var blockDebris = Pool.Use(Prefabs.explosionPrefab.name,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, Prefabs.explosionPrefab, true, true));
        blockDebris.transform.position = pos;
        blockDebris.SetActive(true);

        return blockDebris;
    }

    /// <summary>
    /// Damages the block a hit points at and files it. Blocks whose destroyedStage is 0 after
    /// damage go to mCtvcBlocks, and the rest go to mOtherBlocks. A null owner or an already
    /// destroyed block adds nothing.
    /// </summary>
    void FillBlocks(CubeEventBus ctvc, BeamHit hit, float time, int teamID)
    {
        if (ctvc != null)
        {
            CubeEntity ctvcBlockData = ctvc.GetChunkBlock(hit.chunkBlockIndex).GetPlacedCube();

            if (ctvcBlockData.IsDestroyed() == false)
            {
                CubeDamage.ApplyDamage(hit.ownerID, ctvcBlockData, hit.damage, hit.hitFrame, time, teamID);

                if (ctvcBlockData.destroyedStage == 0)
                    mCtvcBlocks.Add(ctvcBlockData);
                else
                {
                    mOtherBlocks.Add(ctvcBlockData);
                }
            }
        }
    }

    /// <summary>
    /// Returns false without any effects when the owner or its rigidbody is missing; otherwise
    /// returns whether the owner is the local player. replacementBlockCount is read before any
    /// block is hidden. With 10 replacement blocks and 9 listed, 1 remains, so the not-ending path
    /// runs and, for non-player targets, the ending path as well. With all 10 listed, only the
    /// ending path can run.
    /// </summary>
    bool DoEffectFlush(int localTeamID, int cubeCollectionOwnerID, CubeEventBus cubeShrinkableOwner,
        TargetType ctype)
    {
        if (cubeShrinkableOwner == null)
            return false;

        int cubeCollectionOwnerIDRef;
        Rigidbody rigidBody;

        int replacementBlockCount = cubeShrinkableOwner.GetReplacementBlocks()
            .Count;

        cubeCollectionOwnerIDRef = Targets.GetSlot(ctype, cubeCollectionOwnerID);

        rigidBody = BodyLocator.GetRigidbody(ctype, cubeCollectionOwnerID);

        if (rigidBody == null)
            return false;
        Transform transform = rigidBody.transform;
        if (transform == null)
        {
            Utility.Console.LogException(
                new Exception("OnLocalCubeBlockShrinkCollectionCallback transform == null"));
            return false;
        }

        bool result = Rules.IsLocalPlayer(ctype, cubeCollectionOwnerIDRef);

        FasterList<CubeEntity> debrisBlocks =
            Cubes.CollectDetachedCubes(ctype, cubeCollectionOwnerID,
                cubeCollectionOwnerIDRef, mCtvcBlocks);

        // Appends the detached cubes to mCtvcBlocks, so they get the same hiding and effects as
        // blocks destroyed directly.
        RemoveRepeatedBlocks(debrisBlocks);

        bool isSelfShrinked = false;
        if (ctype == TargetType.Player)
        {
            // For players, health decides the ending: the listed blocks are applied against the
            // owner's slot, and health at or below zero triggers the ending flush.
            Load.Apply(localTeamID, cubeCollectionOwnerIDRef, mCtvcBlocks);

            isSelfShrinked = Load.GetHealth(cubeCollectionOwnerIDRef) <= 0f;
        }
        else
        {
            isSelfShrinked = replacementBlockCount - mCtvcBlocks.Count <= 1;
        }

        // isSelfShrink starts false so the services in the not-ending flush see a partial loss; it
        // is set to true only before the ending flush.
        var effectFlushModel = new DestructionContext()
        {
            isSelfShrink = false,
            isLocal = result,
            localIDContext = localTeamID,
            cubeCollectionOwnerIDRef = cubeCollectionOwnerIDRef,
            cubeCollectionOwnerID = cubeCollectionOwnerID,
            cubeShrinkableOwner = cubeShrinkableOwner,
            rigidBody = rigidBody,
            playerState = TargetPositions.GetMovementState(ctype, cubeCollectionOwnerID),
            parentTransform = rigidBody.transform.parent,
            ctvcBlocks = mCtvcBlocks,
            otherBlocks = mOtherBlocks,
            ctype = ctype,
        };

        if (replacementBlockCount - mCtvcBlocks.Count > 0)
            DoEffectFlushNotEndingBlock(ref effectFlushModel);

        if (isSelfShrinked)
        {
            effectFlushModel.isSelfShrink = true;
            DoEffectFlushEndingBlock(ref effectFlushModel);
        }

        return result;
    }

    /// <summary>
    /// Hides each detached cube and appends it to mCtvcBlocks. It then drops from mOtherBlocks
    /// every entry whose destroyedStage is now 0, so no block is reported in both lists. Walking
    /// backwards means a removal never moves an unvisited entry behind the loop.
    /// </summary>
    void RemoveRepeatedBlocks(FasterList<CubeEntity> fasterList)
    {
        for (int i = 0; i < fasterList.Count; i++)
        {
            SetBlockHideState(fasterList[i]);

            mCtvcBlocks.Add(fasterList[i]);
        }

        for (int j = mOtherBlocks.Count - 1; j >= 0; j--)
        {
            if (mOtherBlocks[j].destroyedStage == 0)
                mOtherBlocks.UnorderredRemoveAt(j);
        }
    }

    /// <summary>
    /// Order matters here. Blocks are hidden and their effects spawned before the services are
    /// notified, and simulateDestroyStage is reset on both lists only after every service has read
    /// it.
    /// </summary>
    void DoEffectFlushNotEndingBlock(ref DestructionContext effectFlushModel)
    {
        if (mCtvcBlocks.Count > 0)
        {
            ExecuteReplacementBlockUpdates(mCtvcBlocks, effectFlushModel.cubeShrinkableOwner);

            SpawnEffectsForCubes(mCtvcBlocks, effectFlushModel.rigidBody, effectFlushModel.ctype,
                effectFlushModel.cubeCollectionOwnerIDRef);
        }

        Damage.ApplyPendingTargets(ref effectFlushModel);
        Impacts.Resolve(ref effectFlushModel);
        Solver.OnCubesHit(mCtvcBlocks, mOtherBlocks, effectFlushModel.ctype,
            effectFlushModel.cubeCollectionOwnerID);
        Destruction.OnCubesDestroyed(ref effectFlushModel);

        for (int i = 0; i < mOtherBlocks.Count; i++)
        {
            mOtherBlocks[i].simulateDestroyStage = 0;
        }

        for (int j = 0; j < mCtvcBlocks.Count; j++)
        {
            mCtvcBlocks[j].simulateDestroyStage = 0;
        }
    }

    /// <summary>
    /// Final flush for a target. It places an explosion at the body's centre of mass, then hides
    /// every block still in the replacement set and gives each one effects. The shared lists are
    /// refilled with those blocks, so OnCubesDestroyed sees them through the context. Player
    /// targets finish by deactivating their parent object.
    /// </summary>
    void DoEffectFlushEndingBlock(ref DestructionContext effectFlushModel)
    {
        SpawnExplosionAt(effectFlushModel.rigidBody.worldCenterOfMass);

        HashSet<CubeEntity> remainingBlocks = effectFlushModel.cubeShrinkableOwner.GetReplacementBlocks();
        if (remainingBlocks.Count > 0)
        {
            mCtvcBlocks.Clear();
            mOtherBlocks.Clear();

            foreach (CubeEntity block in remainingBlocks)
            {
                SetBlockHideState(block);
                mCtvcBlocks.Add(block);
            }

            if (effectFlushModel.ctype == TargetType.TeamBase || effectFlushModel.ctype == TargetType.FusionTower)
            {
                ChunkMeshUpdater meshUpdater = effectFlushModel.rigidBody.GetComponent<ChunkMeshUpdater>();
                if (meshUpdater != null)
                    meshUpdater.UpdateDestroyTexture(mCtvcBlocks, null);
            }

            SpawnEffectsForCubes(mCtvcBlocks, effectFlushModel.rigidBody, effectFlushModel.ctype,
                effectFlushModel.cubeCollectionOwnerIDRef);
        }

        Destruction.OnCubesDestroyed(ref effectFlushModel);

        if (effectFlushModel.ctype == TargetType.Player)
            effectFlushModel.parentTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks each listed block up again by grid position and zeroes its destroy and shrink stages.
    /// It then hides the block, deactivates its block object when one exists and clears its
    /// simulation data.
    /// </summary>
    void ExecuteReplacementBlockUpdates(FasterList<CubeEntity> ctvcBlocks,
        CubeEventBus cubeShrinkableOwnerCollection)
    {
        {
            int JJ = 0;
            for (; JJ < ctvcBlocks.Count; JJ++)
            {
                CubeEventArgs ctvcBlock =
                    cubeShrinkableOwnerCollection.GetChunkBlock(ctvcBlocks[JJ].GridPosition);

                ctvcBlock.GetPlacedCube().destroyedStage = 0;
                ctvcBlock.GetPlacedCube().shrinkStage = 0;

                cubeShrinkableOwnerCollection.SetBlockHidden(ctvcBlock.GetPlacedCube());

                if (ctvcBlock.GetBlockObject() != null)
                    ctvcBlock.GetBlockObject().SetActive(false);

                ctvcBlocks[JJ]
                    .GetSimulationData().Clear();
            }
        }
    }

    /// <summary>
    /// Adds to the existing value rather than overwriting it: simulateDestroyStage 1 and
    /// destroyedStage 2 become 3 and 0.
    /// </summary>
    void SetBlockHideState(CubeEntity chunkBlock)
    {
        chunkBlock.simulateDestroyStage += chunkBlock.destroyedStage;
        chunkBlock.destroyedStage = 0;
    }

    /// <summary>
    /// Spawns one particle effect per group at the world position of the given cube's grid cell and
    /// plays it at once.
    /// </summary>
    void AddShrinkEffectSolo(CubeEntity destroyedBlock, Rigidbody rigidbody, TargetType ctype,
        int ActiveTeamBaseId,
        int damageTeamBaseId)
    {
        Transform transform = rigidbody.transform;

        GameObject blockDebris = IGetDestroyGPUParticleUtil(ctype, ActiveTeamBaseId, damageTeamBaseId);
        blockDebris.SetActive(true);
        Transform blockDebrisTransform = blockDebris.transform;
        blockDebrisTransform.position = AimCalculator.GetWorldPosition
            (transform, destroyedBlock.GridPosition, ctype);
        ParticleSystem particleSys = blockDebris.GetComponent<ParticleSystem>();
        particleSys.Play();
    }

    /// <summary>
    /// Players use the player particle pool. For bases and towers, a damaged team of -1 selects
    /// protoniumDestroy_N, a team different from the local player's selects protoniumDestroy_E, and
    /// the same team selects protoniumDestroy.
    /// </summary>
    GameObject IGetDestroyGPUParticleUtil(TargetType cubetype, int activeId, int damageId)
    {
        if (cubetype == TargetType.Player)
        {
            return Pool.Use(deadCubePrefabPlayer.name,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, deadCubePrefabPlayer, true, true));
        }

        if (cubetype == TargetType.TeamBase || cubetype == TargetType.FusionTower)
        {
            if (damageId == -1)
                return Pool.Use(protoniumDestroy_N.name,
                    () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy_N, true, true));

            return activeId != damageId
                ? Pool.Use(protoniumDestroy_E.name,
                    () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy_E, true, true))
                : Pool.Use(protoniumDestroy.name,
                    () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, protoniumDestroy, true, true));
        }

        return deadCubePrefabPlayer;
    }

    /// <summary>
    /// Places debris for one cube by rotating the cube's grid-relative offset by the body's
    /// rotation and adding the body's position.
    /// </summary>
    void AddShrinkEffectUnit(CubeEntity destroyedBlock, Rigidbody rigidbody, TargetType ctype)
    {
        Transform transform = rigidbody.transform;

        GameObject blockDebris = Pool.Use(debrisPrefabPlayer.name,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, debrisPrefabPlayer, true, true));

        blockDebris.SetActive(true);
        Transform blockDebrisTransform = blockDebris.transform;
        blockDebrisTransform.position =
            transform.position
            + transform.rotation * AimCalculator.GetRelativePosition(destroyedBlock.GridPosition, ctype);
    }

    float GetBlockDebrisPosScaleFactorFromPoolSize(float poolSize)
    {
        return poolSize / 715094144f;
    }

    IEnumerator WaitForRenderingForUpdateBlocksMesh()
    {
        yield return new WaitForEndOfFrame();
        throw new Exception(
            "oh my god, what are you doing!? Do you just wanna keep get air but not solid?");
    }

    /// <summary>
    /// Acts only when the spawned client exists as a player under the rules carried in the message.
    /// </summary>
    void OnLocalClientShrinkableCubeReadyCallback(PlayerSpawnedMessage message)
    {
        if (message.rules.Exists(TargetType.Player, message.clientId))
        {
            FlushChunkBlocksOnLocalPlayerDone(message.clientId, message.id, message.layout, message.registry);
        }
    }

    void FlushChunkBlocksOnLocalPlayerDone(int clientId, string id,
        ArenaLayout layout, FactoryRegistry registry)
    {
        int localPlayerPartID = Targets.GetValue(TargetType.Player, clientId);
        GameObject playerObject = layout.GetObject(TargetType.Player, localPlayerPartID);

        // The initialization task is built only when the layout holds an object for the player,
        // but RegisterPlayer runs in either case.
        if (playerObject != null)
        {
            var initializationTask = Builder.Build<PlayerInitializationTask>();
            initializationTask.Inject(clientId);

            initializationTask.Execute();
        }

        Destruction.RegisterPlayer(clientId, id, registry);
    }
}
