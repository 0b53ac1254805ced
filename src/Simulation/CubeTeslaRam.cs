using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The tesla ram of a cube: its inspector gives the push, the damage and how it spreads, the
    /// effects, the blades' and arms' renderers and colliders, the health shares under which the
    /// blades go one by one, and the blades' animation. It builds the ram once injected, starts it
    /// with the machine, switches it with its object and hands it the contacts of its colliders.
    /// </summary>
    internal sealed class CubeTeslaRam : MonoBehaviour, IInjectionListener, ILevelUpTarget
    {
        public float forceMagnitude;
        public int damage;
        public float DamageRatioPassedToChassis;
        public float DamageRatioConducted;
        public float ProtoniumDamageScale = 1f;
        public TeslaRamEffects effects = new TeslaRamEffects();
        public Renderers renderers = new Renderers();
        public Colliders colliders = new Colliders();
        public float[] healthPercents = new float[0];
        public Animation animation;

        internal TeslaRamController internalTeslaRam;

        [System.Serializable]
        internal sealed class Renderers
        {
            public GameObject[] leftArm = new GameObject[0];
            public GameObject[] rightArm = new GameObject[0];
            public GameObject[] blades = new GameObject[0];
        }

        [System.Serializable]
        internal sealed class Colliders
        {
            public Collider[] blades = new Collider[0];
            public Collider[] leftArm = new Collider[0];
            public Collider[] rightArm = new Collider[0];
        }

        [Inject] internal FactoryRegistry Registry { private get; set; }
        [Inject] internal GameplayRules Rules { private get; set; }
        [Inject] internal TargetLookupTable Targets { private get; set; }
        [Inject] internal IRigidbodyProvider Bodies { private get; set; }
        [Inject] internal ArenaLayout Arena { private get; set; }
        [Inject] internal CubeDamageHandler Damage { private get; set; }
        [Inject] internal CommandBuilder Commands { private get; set; }
        [Inject] internal GameObjectPool Pool { private get; set; }
        [Inject] internal IZoneService Zone { private get; set; }
        [Inject] internal bxa Rams { private get; set; }
        [Inject] internal CleanupService Cleanup { private get; set; }
        [Inject] internal MachineConfigurator Configurator { private get; set; }

        private bool _started;

        void IInjectionListener.OnDependenciesInjected()
        {
            internalTeslaRam = new TeslaRamController(Registry, Rules, Targets, Bodies, Arena, Damage, Commands, Pool, Zone, Rams, Cleanup, Configurator, name);
        }

        /// <summary>
        /// A ram that was never injected (not on an assembled machine) stays idle.
        /// </summary>
        void Start()
        {
            if (internalTeslaRam == null)
                return;
            internalTeslaRam.Initialize(this);
            _started = true;
        }

        void OnEnable()
        {
            if (_started)
                internalTeslaRam.Activate();
        }

        void OnDisable()
        {
            if (_started)
                internalTeslaRam.Deactivate();
        }

        void OnCollisionEnter(Collision collision)
        {
            if (_started)
                internalTeslaRam.HandleContactCollision(collision);
        }

        void OnCollisionStay(Collision collision)
        {
            if (_started)
                internalTeslaRam.HandleCollisionImpact(collision);
        }

        void OnCollisionExit(Collision collision)
        {
            if (_started)
                internalTeslaRam.ReleaseCollidedEffects(collision);
        }

        void OnTriggerEnter(Collider other)
        {
            if (_started)
                internalTeslaRam.HandleTriggerProximity(other);
        }

        void OnTriggerStay(Collider other)
        {
            if (_started)
                internalTeslaRam.HandleTriggerImpact(other);
        }

        void OnTriggerExit(Collider other)
        {
            if (_started)
                internalTeslaRam.ReleaseTriggerEffects(other);
        }

        public void LevelUp(OverclockerLevelData data)
        {
            if (internalTeslaRam != null)
                internalTeslaRam.ApplyOverclock(data);
        }
    }
}
