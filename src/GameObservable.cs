using UnityEngine;
using ExitGames.Client.Photon;
using Svelto.Observer;

/// <summary>
/// Has no behaviour of its own beyond the base class.
/// </summary>
internal sealed class GameObservable : Observable
{
	public GameObservable()
	{
	}
}
