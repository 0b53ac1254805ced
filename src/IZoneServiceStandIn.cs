/// <summary>
/// The impact and hit listeners of IZoneService, standing in for IZoneService.cs until that file
/// (which replays other players' hits and raises these impacts, with the rocket launcher's and
/// the nano beam's controllers it needs) joins the build: delete this file then. Until then no
/// impact is raised and a replayed hit does nothing.
/// </summary>
internal sealed class IZoneService
{
    private System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> onImpact = delegate(NanoBeamController beam, BeamState state, UnityEngine.Vector3 point) { };

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddImpactListener(System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> listener)
    {
        onImpact += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveImpactListener(System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> listener)
    {
        onImpact -= listener;
    }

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
