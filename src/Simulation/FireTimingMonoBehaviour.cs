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
    /// </summary>
    internal sealed class FireTimingMonoBehaviour : MonoBehaviour, IInjectionListener, ILevelUpTarget
    {
        internal IGameStateController weaponManager;
        internal RailGunController railGunController;
        internal WeaponController weaponController;

        [Inject] internal ChargingAudio railGunChargingAudio { get; set; }
        [Inject] internal IStateService lobbyGameStartPresenter { get; set; }
        [Inject] internal RemoteRailState remoteRailState { get; set; }
        [Inject] internal GameplayRules playerTeamsContainer { get; set; }
        [Inject] internal WeaponTargetTracker targetTracker { private get; set; }
        [Inject] internal CrosshairWidget crosshair { private get; set; }

        void IInjectionListener.OnDependenciesInjected()
        {
            weaponManager = GetComponent<WeaponManager>();
            railGunController = new RailGunController(this);
            weaponController = new WeaponController();
            railGunController.AddFirstTargetAdded(ShowRailGunCrosshair);
            railGunController.AddAllTargetsCleared(crosshair.HideCrosshair);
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
        }

        void Update()
        {
            if (railGunController == null)
                return;
            railGunController.HandleFireInput(gameObject);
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
    }
}
