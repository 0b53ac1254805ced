/// <summary>
/// The beam impact listeners of IZoneService, standing in for IZoneService.cs until that file
/// (which replays other players' hits and raises these impacts) joins the build: delete this file
/// then. Until then no impact is raised.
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
}
