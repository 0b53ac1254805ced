/*
 * Event hub with add, remove and raise methods for six signals, each held in a private delegate
 * that calls its handlers in subscription order.
 */
using System;
using UnityEngine;

internal sealed class WeaponEventHub
{
	/// <summary>
	/// Each delegate starts as an empty lambda, so a raise with no subscribers, or after all added
	/// handlers are removed, still has something to invoke instead of null.
	/// </summary>
	private Action _started = () => { };
	private Action<Vector3> _positionChanged = position => { };
	private Action<int> _indexChanged = index => { };
	private Action<Vector3> _targetMoved = position => { };
	private Action _finished = () => { };
	private Action<int, int> _indexPairChanged = (first, second) => { };

	public void AddStarted(Action handler)
	{
		_started += handler;
	}

	public void RemoveStarted(Action handler)
	{
		// Removing a handler that was never added leaves the delegate unchanged.
		_started -= handler;
	}

	public void AddPositionChanged(Action<Vector3> handler)
	{
		_positionChanged += handler;
	}

	public void RemovePositionChanged(Action<Vector3> handler)
	{
		_positionChanged -= handler;
	}

	public void AddIndexChanged(Action<int> handler)
	{
		_indexChanged += handler;
	}

	public void RemoveIndexChanged(Action<int> handler)
	{
		_indexChanged -= handler;
	}

	public void AddTargetMoved(Action<Vector3> handler)
	{
		_targetMoved += handler;
	}

	public void RemoveTargetMoved(Action<Vector3> handler)
	{
		_targetMoved -= handler;
	}

	public void AddFinished(Action handler)
	{
		_finished += handler;
	}

	public void RemoveFinished(Action handler)
	{
		_finished -= handler;
	}

	public void AddIndexPairChanged(Action<int, int> handler)
	{
		_indexPairChanged += handler;
	}

	public void RemoveIndexPairChanged(Action<int, int> handler)
	{
		_indexPairChanged -= handler;
	}

	public void RaiseStarted()
	{
		_started();
	}

	public void RaisePositionChanged(Vector3 position)
	{
		_positionChanged(position);
	}

	public void RaiseIndexChanged(int index)
	{
		_indexChanged(index);
	}

	public void RaiseTargetMoved(Vector3 position)
	{
		_targetMoved(position);
	}

	public void RaiseFinished()
	{
		_finished();
	}

	public void RaiseIndexPairChanged(int first, int second)
	{
		_finished();
		_indexPairChanged(first, second);
	}
}
