/*
 * Runs Unity coroutines on a RunnerBehaviour component that it creates on demand and reaches
 * through a weak reference. StartCoroutine clears the stopped and paused flags and recreates the
 * host GameObject when the reference has no live target. It then activates the host before
 * starting the coroutine. StopAllCoroutines halts the host's coroutines when the host still
 * exists, and it always sets the stopped flag.
 */
using Svelto.DataStructures;
using System.Collections;
using UnityEngine;

internal sealed class CoroutineRunner : Svelto.Tasks.IRunner
{
	WeakReference<RunnerBehaviour> _owner;

	bool _paused;
	bool _stopped;

	public bool paused
	{
		get { return _paused; }
		set { _paused = value; }
	}

	void setIsStopped(bool value)
	{
		_stopped = value;
	}

	public bool stopped { get { return _stopped; } }

	public void StopAllCoroutines()
	{
		if (_owner != null && _owner.IsAlive && _owner.Target != null)
		{
			_owner.Target.StopAllCoroutines();
		}
		this.setIsStopped(true);
	}

	public void StartCoroutine(IEnumerator enumerator)
	{
		if (RunnerBehaviour.isQuitting)
			return;
		this.setIsStopped(false);

		paused = false;

		// The host is rebuilt when the weak reference is missing or its target is gone, so the
		// cast below can rely on a live target.
		if (_owner == null || !_owner.IsAlive || _owner.Target == null)
		{
			InitializeRunnerGameObject();
		}

		RunnerBehaviour runner = _owner.Target as RunnerBehaviour;

		runner.gameObject.SetActive(true);
		runner.enabled = true;
		runner.StartCoroutine(enumerator);
	}

	void InitializeRunnerGameObject()
	{
		var emptyGameObject = new GameObject("RunnerBehaviour");
		_owner = new WeakReference<RunnerBehaviour>(emptyGameObject.AddComponent<RunnerBehaviour>());
	}

	/// <summary>
	/// Steps the inner enumerator one item at a time. An exception from MoveNext is wrapped in a
	/// CoroutineException and logged, and it ends the loop instead of propagating.
	/// </summary>
	IEnumerator Execute(IEnumerator enumerator)
	{
		while (true)
		{
			try
			{
				if (!enumerator.MoveNext())
					break;
			}
			catch (System.Exception exception)
			{
				string exceptionInfo = "ITask crashed " + exception.Message;
				CoroutineException wrapper = new CoroutineException(exceptionInfo, exception);
				UnityEngine.Debug.LogException(wrapper);
				break;
			}

			yield return enumerator.Current;
		}
	}
}
