/*
 * Plays a pooled visual and sound effect whenever a machine entity is built. The listener is added
 * once injection completes and removed on framework destruction. Configure must run before any
 * build event, because the handler reads the prefab and sound name it stores. Each event hides the
 * machine's renderers, places an effect at the first body's world centre of mass and starts it
 * with the machine size magnitude. The renderers are shown again when the effect's completion
 * callback runs.
 */
using Fabric;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class MachineSpawnEffect : IInjectionListener, IWaitForFrameworkDestruction
    {
        [Inject]
        internal GameEventSource Dispatcher { private get; set; }
        [Inject]
        internal GameObjectPool EffectPool { private get; set; }

        void IInjectionListener.OnDependenciesInjected()
        {
            Dispatcher.AddEntityBuiltListener(OnMachineSpawnedSignal);
        }

        /// <summary>
        /// Removes the registration made on injection.
        /// </summary>
        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            Dispatcher.RemoveEntityBuiltListener(OnMachineSpawnedSignal);
        }

        void OnMachineSpawnedSignal(EntityBuildArgs machineEvent)
        {
            // Takes the root of body 0, so the machine must have at least one body.
            var localRigidBody = machineEvent.machineInfo.Bodies[0].Root;
            var localMachineInfo = machineEvent.machineInfo.Info;

            StubalizeRenderers(false, machineEvent.machineInfo.Renderers);
            // The pool is keyed by the prefab's name; the factory lambda creates a fresh copy only
            // when that key has none free.
            var go = EffectPool.Use(_spawnEffect.name, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(EffectPool, _spawnEffect, true, true));
            go.SetActive(true);
            go.transform.position = localRigidBody.worldCenterOfMass;

            var spawnEffectController = go.GetComponent<SpawnEffectController>();
            var machineSize = localMachineInfo.MachineSize.magnitude;
            // The callback captures this event, so it re-enables exactly the renderers hidden
            // above.
            spawnEffectController.StartSpawnEffect(machineSize, () =>
            {
                StubalizeRenderers(true, machineEvent.machineInfo.Renderers);
            });

            EventManager.Instance.PostEvent(_spawnSoundEvent, EventAction.PlaySound, null, go);
        }

        float MaxVec(Vector3 vector)
        {
            var max = vector.x;
            if (vector.y > max)
                max = vector.y;
            if (vector.z > max)
                max = vector.z;
            return max;
        }

        /// <summary>
        /// Sets enabled on every renderer in the list; an empty list changes nothing.
        /// </summary>
        void StubalizeRenderers(bool state, FasterList<Renderer> rendererRefs)
        {
            for (var i = 0; i < rendererRefs.Count; i++)
            {
                rendererRefs[i].enabled = state;
            }
        }

        internal void Configure(GameObject spawnEffect, string spawnSound)
        {
            _spawnEffect = spawnEffect;
            _spawnSoundEvent = spawnSound;

            // Fills the pool with ten copies up front so early spawns reuse them instead of
            // instantiating.
            EffectPool.Preallocate(_spawnEffect.name, 10, () =>
            {
                return GameObjectExtensions.AddRecycleOnDisableForGameObject(EffectPool, _spawnEffect, true, true);
            });
        }

        string _spawnSoundEvent;
        GameObject _spawnEffect;
    }
}
