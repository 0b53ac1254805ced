using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The weapon component of an aeroflak cannon cube: its inspector gives the explosion effects,
    /// the radius a shell bursts within near a machine, the radius its blast damages, the height
    /// over the ground under which a machine counts as grounded, and the direct and splash
    /// damages. It builds the cannon once injected and switches and drives it with its object.
    /// </summary>
    internal sealed class AeroflakCannon : BaseWeapon, IInjectionListener, ILevelUpTarget
    {
        public GameObject explosionEffect;
        public GameObject explosionEffect_E;
        public float proximityRadius = 2f;
        public float damageRadius = 1f;
        public float groundClearance = 1f;
        public int directHitDamage = 1;
        public int splashDamageAtCenter = 1;
        public int splashDamageAtEdge;

        private AeroflakCannonWeapon _internalWeapon;
        private bool _started;

        internal override ActionContext weapon
        {
            get { return _internalWeapon; }
        }

        void IInjectionListener.OnDependenciesInjected()
        {
            _internalWeapon = new AeroflakCannonWeapon(this);
        }

        /// <summary>
        /// A cannon that was never injected (not on an assembled machine) stays idle.
        /// </summary>
        void Start()
        {
            if (_internalWeapon == null)
                return;
            _internalWeapon.Setup(this);
            _started = true;
            _internalWeapon.OnActivated();
        }

        void OnEnable()
        {
            if (_started)
                _internalWeapon.OnActivated();
        }

        void OnDisable()
        {
            if (_started)
                _internalWeapon.OnDeactivated();
        }

        void Update()
        {
            if (_started)
                _internalWeapon.UpdateFiring();
        }

        public void LevelUp(OverclockerLevelData data)
        {
            if (_internalWeapon != null)
                _internalWeapon.ApplyOverclockerLevel(data);
        }
    }
}
