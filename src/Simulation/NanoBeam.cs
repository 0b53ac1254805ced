using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The weapon component of a nano beam cube: its inspector gives the beam's look and sound and
    /// its damage and heal a second of contact. It builds the beam once injected; once started it
    /// joins the local machine's beam controller, which drives it with the fire buttons, and the
    /// command scheduler, which sends its hits and updates, and it leaves both when switched off.
    /// </summary>
    internal sealed class NanoBeam : ActionWeapon, IInjectionListener
    {
        public BeamEffects beamEffects = new BeamEffects();
        public BeamStats beamStats = new BeamStats();

        private NanoBeamController _internalWeapon;
        private WeaponController _controller;

        [Inject]
        internal BeamHitService beamHitService { private get; set; }

        [Inject]
        internal CommandScheduler commandScheduler { private get; set; }

        internal override ActionContext weapon
        {
            get { return _internalWeapon; }
        }

        void IInjectionListener.OnDependenciesInjected()
        {
            _internalWeapon = new NanoBeamController(beamHitService, this);
        }

        protected override void Prepare()
        {
            FireTimingMonoBehaviour fireTiming = GetComponentInParent<FireTimingMonoBehaviour>();
            if (fireTiming != null)
                _controller = fireTiming.weaponController;
            _internalWeapon.Setup(this);
        }

        protected override void SwitchOn()
        {
            commandScheduler.RegisterListeners(_internalWeapon);
            if (_controller != null)
                _controller.RegisterTarget(_internalWeapon);
            _internalWeapon.OnActivated();
        }

        protected override void SwitchOff()
        {
            _internalWeapon.OnDeactivated();
            if (_controller != null)
                _controller.UnregisterTarget(_internalWeapon);
            commandScheduler.UnregisterListeners(_internalWeapon);
        }

        /// <summary>
        /// The hit points a second of contact takes off an enemy's cube and gives back to an
        /// ally's.
        /// </summary>
        [System.Serializable]
        internal sealed class BeamStats
        {
            public int damagePerSecond;
            public int healPerSecond;
        }
    }
}
