/// <summary>
/// Subscribes five handlers to a WeaponEventHub and removes the same five. Every handler body is
/// empty, so the only effect is holding the subscriptions.
/// </summary>
internal sealed class EventHandlerRegistrar
{
	public void RegisterCallbacks(WeaponEventHub ih)
	{
		ih.AddStarted(OnNetPreFire);
		ih.AddPositionChanged(OnPositionChanged);
		ih.AddIndexChanged(OnIndexChanged);
		ih.AddTargetMoved(OnTargetMoved);
		ih.AddFinished(OnNetToggleMagJettison);
	}

	/// <summary>
	/// Removal matches delegates by target and method, so it must be called on the same instance
	/// that registered them.
	/// </summary>
	public void UnregisterCallbacks(WeaponEventHub ih)
	{
		ih.RemoveStarted(OnNetPreFire);
		ih.RemovePositionChanged(OnPositionChanged);
		ih.RemoveIndexChanged(OnIndexChanged);
		ih.RemoveTargetMoved(OnTargetMoved);
		ih.RemoveFinished(OnNetToggleMagJettison);
	}

	private void OnNetPreFire()
	{
	}

	private void OnPositionChanged(UnityEngine.Vector3 euFwdThrust)
	{
	}

	private void OnIndexChanged(int _team)
	{
	}

	private void OnTargetMoved(UnityEngine.Vector3 _dir)
	{
	}

	private void OnNetToggleMagJettison()
	{
	}
}
