using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Sits on the local machine's root and holds the machine's weapon manager, the charge
    /// controller of its rail guns and the controller of its nano beams. Once the machine starts it
    /// joins the weapon target tracker and the local player's team; each frame it drives the rails'
    /// charge cycle and the beams with the machine's fire buttons; it shows the rail gun crosshair
    /// while the machine has rail guns, and passes overclock level-ups on to the rails' controller.
    /// It also holds the lock-on of the machine's rocket launchers, which it updates each frame and
    /// whose crosshair it shows while the machine has launchers.
    /// </summary>
    internal sealed class FireTimingMonoBehaviour : MonoBehaviour, IInjectionListener, ILevelUpTarget
    {
        internal IGameStateController weaponManager;
        internal RailGunController railGunController;
        internal TargetLockController targetLockController;
        internal WeaponController weaponController;

        [Inject] internal ChargingAudio railGunChargingAudio { get; set; }
        [Inject] internal IStateService lobbyGameStartPresenter { get; set; }
        [Inject] internal RemoteRailState remoteRailState { get; set; }
        [Inject] internal GameplayRules playerTeamsContainer { get; set; }
        [Inject] internal WeaponTargetTracker targetTracker { private get; set; }
        [Inject] internal CrosshairWidget crosshair { private get; set; }
        [Inject] internal ArenaLayout arenaLayout { private get; set; }
        [Inject] internal TargetLookupTable targetLookup { private get; set; }
        [Inject] internal TargetingFeedback targetingFeedback { private get; set; }
        [Inject] internal CommandBuilder commands { private get; set; }

        void IInjectionListener.OnDependenciesInjected()
        {
            weaponManager = GetComponent<WeaponManager>();
            railGunController = new RailGunController(this);
            weaponController = new WeaponController();
            railGunController.AddFirstTargetAdded(ShowRailGunCrosshair);
            railGunController.AddAllTargetsCleared(crosshair.HideCrosshair);
            targetLockController = new TargetLockController(arenaLayout, targetLookup, playerTeamsContainer, targetingFeedback, commands);
            targetLockController.AddOnTargetAdded(ShowRocketLauncherCrosshair);
            targetLockController.AddOnTargetsEmpty(crosshair.HideCrosshair);
        }

        /// <summary>
        /// A root that was never injected has no controller and does nothing.
        /// </summary>
        void Start()
        {
            if (railGunController == null)
                return;
            railGunController.SetTargetTeam(playerTeamsContainer.GetTeam(TargetType.Player, playerTeamsContainer.GetLocalPlayerId()));
            targetTracker.RegisterWeaponManager(gameObject);
            // The lock-on's notices name the local player as the shooter.
            targetLockController.SetLockFilter(playerTeamsContainer.GetLocalPlayerId());
        }

        void Update()
        {
            if (railGunController == null)
                return;
            railGunController.HandleFireInput(gameObject);
            targetLockController.UpdateLock(gameObject);
            weaponController.Simulate(gameObject);
        }

        public void LevelUp(OverclockerLevelData data)
        {
            railGunController.LevelUp(data);
        }

        private void ShowRailGunCrosshair()
        {
            crosshair.ShowRailGunCrosshair(railGunController);
        }

        private void ShowRocketLauncherCrosshair()
        {
            crosshair.ShowRocketLauncherCrosshair(new RocketLauncherCrosshairContextBase(targetLockController, targetingFeedback));
        }
    }
}
