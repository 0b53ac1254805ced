internal sealed class AlignmentRectifierComponent : EngineComponentBase, IAlignmentListener, IAlignmentState, Svelto.ES.Legacy.IComponent
{
	private bool suspended;
	private bool rectifying;

	public bool IsRectifying()
	{
		return this.rectifying;
	}

	private void SetRectifying(bool value)
	{
		this.rectifying = value;
	}

	/// <summary>
	/// Actions may start only while no rectification runs, the component is not suspended, and the
	/// base check passes.
	/// </summary>
	public override bool CanStart(ActionContext context)
	{
		return !this.IsRectifying() && !this.suspended && base.CanStart(context);
	}

	public void AlignmentRectifierStarted()
	{
		this.SetRectifying(true);
	}

	public void AlignmentRectifierEnded()
	{
		this.SetRectifying(false);
	}

	/// <summary>
	/// Only clearing the suspension runs the follow-up call; setting it to true just stores the
	/// flag.
	/// </summary>
	public void SetSuspended(bool value)
	{
		this.suspended = value;
		if (!this.suspended)
		{
			this.__n5105457982ce8f0fcb4131f7();
		}
	}
}
