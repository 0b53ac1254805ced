/// <summary>
/// The replay of other players' hits, standing in for IZoneService.cs until that file (with the
/// rocket launcher's and the nano beam's controllers it needs) joins the build: delete this file
/// then. Only the tesla rams' hit listeners are kept here; the replay of a hit's effect is that
/// file's.
/// </summary>
internal sealed class IZoneService
{
	private System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> onTargetHit = delegate(TeslaRamController ram, UnityEngine.Vector3 point, TargetType target) { };

	public void AddTargetListener(System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> listener) {
		onTargetHit += listener;
	}

	public void RemoveTargetListener(System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> listener) {
		onTargetHit -= listener;
	}

	public void FireWeapon(TargetType targetType, BeamHit hit, bool isLocal, Byte3 gridPosition, int shooterId, UnityEngine.Vector3 offset, UnityEngine.Vector3 direction) {
	}

	public void SendImpactEvent(Byte3 hitCubePosition, int targetId, bool isLocal, Byte3 gridPosition, int shooterId, UnityEngine.Vector3 offset, bool isFrozen, bool isLocked, TargetType targetType) {
	}
}
