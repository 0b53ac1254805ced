using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using Simulation;
using Svelto;
using Utility;
using Svelto.Context;
using Svelto.ServiceLayer;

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
