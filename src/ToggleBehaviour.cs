/// <summary>
/// Wraps a Toggleable, calling xml when activated and xmn when deactivated, and tracks the flag
/// that IsEnabled returns.
/// </summary>
internal sealed class ToggleBehaviour : ToggleBase
{
	private Toggleable toggleable;

	private bool active;

	public ToggleBehaviour(Toggleable popupPresenter)
	{
		toggleable = popupPresenter;
	}

	public ActivationResult Activate()
	{
		toggleable.xml();
		active = true;
		// Activate always returns a default result, and Deactivate always returns true.
		return default(ActivationResult);
	}

	public bool Deactivate()
	{
		toggleable.xmn();
		active = false;
		return true;
	}

	public bool IsEnabled()
	{
		return active;
	}
}
