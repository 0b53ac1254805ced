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
    internal sealed class AeroflakCannon : ActionWeapon, IInjectionListener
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

        internal override ActionContext weapon
        {
            get { return _internalWeapon; }
        }

        void IInjectionListener.OnDependenciesInjected()
        {
            _internalWeapon = new AeroflakCannonWeapon(this);
        }

        protected override void Prepare()
        {
            _internalWeapon.Setup(this);
        }
    }
}
