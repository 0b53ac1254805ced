using System;
using System.Runtime.CompilerServices;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Completes at once with Constants.ServiceString and makes no network call.
/// </summary>
internal sealed class ConstantStringRequest : ServiceTaskBase, Svelto.ServiceLayer.IAnswerOnComplete<string>, IServiceRequest, IAbstractTask, ITask
{
	public ConstantStringRequest()
	{
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool A_0)
	{
		this.done = A_0;
	}

	public float progress
	{
		get
		{
			return this.currentProgress;
		}
	}

	private void SetProgress(float A_0)
	{
		this.currentProgress = A_0;
	}

	public IAbstractTask OnComplete(Action<bool> A_0)
	{
		this.completed = (Action<bool>)Delegate.Combine(this.completed, A_0);
		return this;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<string> A_0)
	{
		this.answer = A_0;
		return this;
	}

	/// <summary>
	/// SetAnswer must be called first, because the answer is dereferenced without a null check.
	/// </summary>
	public void Execute()
	{
		if (this.answer.succeed != null)
		{
			this.answer.succeed(Constants.ServiceString);
		}
		// Completion is flagged only after the answer has been delivered.
		this.SetDone(true);
		this.SetProgress(1f);
		if (this.completed != null)
		{
			this.completed(true);
		}
	}

	private IServiceAnswer<string> answer;

	private event Action<bool> completed;

	private bool done;

	private float currentProgress;
}
