using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using Simulation;
using Simulation.FpLogic;
using Svelto;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Utility;
using Cheating;
using Svelto.ECS.Schedulers;
using Object.Components;
using Svelto.Context;
using Svelto.ServiceLayer;
using Svelto.WeakEvents;

internal sealed class GameModeAvailabilityChecker2 {
	private RobotStatusProvider statusProvider;
	public GameModeAvailabilityChecker2() {
	}
	[Inject]
	public RobotStatusProvider GameState {
		private get {
			return this.statusProvider;
		}
		set {
			this.statusProvider = value;
		}
	}

	private void ShowErrorWindow(ServiceBehaviour behaviour) {
		ErrorWindow.ShowStandardErrorWindow(behaviour);
	}

	/// <summary>
	/// Reports MegabotCpuTooLow only when hiv is set and hiw is not; every other combination is
	/// Enabled.
	/// </summary>
	public GameModeAvailabilityState GetAvailability() {
		GameModeState state = this.GameState.BuildStatus();
		if (state.hiv && !state.hiw) {
			return GameModeAvailabilityState.MegabotCpuTooLow;
		}
		return GameModeAvailabilityState.Enabled;
	}
}
