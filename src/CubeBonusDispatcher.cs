/*
 * Counts destroyed cubes per player and cube type, and sends the counts over the network as one
 * batched bonus request. CountDestroyedCubes records the counts and returns their summed bonus,
 * and it sets the flag that starts Tick's timer. Tick flushes once the accumulated elapsed time
 * reaches 5. A flush also runs from the world-switching enumerator when not on the server. Each
 * flush resets the timer and clears the collected data.
 */
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;
using System.Collections;
using System.Collections.Generic;

internal sealed class CubeBonusDispatcher : IInjectionListener, ITickable
{
	const float DISPATCH_FREQUENCY = 5;

	bool _dispatchableCubesDamagedCalled;
	float _addTimePassed;

	Dictionary<int, Dictionary<uint, uint>> _bonusDictionary = new Dictionary<int, Dictionary<uint, uint>>();

	void IInjectionListener.OnDependenciesInjected()
	{
		WorldSwitching.OnWorldIsSwitching.Add(FlushOnWorldSwitching());
	}

	[Inject] internal NetworkEventSender NetworkSender { private get; set; }
	[Inject] public IDispatchWorldSwitching WorldSwitching { private get; set; }
	[Inject] public CubeTypeProvider CubeTypes { private get; set; }
	[Inject] internal FactoryRegistry PlayerStats { private get; set; }

	public void Initialize()
	{

	}

	/// <summary>
	/// Returns the sum of CubeTypes.GetBonus over every cube in the list, and duplicates count each
	/// time. An empty list returns 0 and leaves the dispatch flag untouched. Example: two cubes of
	/// type 7 with bonus 3 add 2 to playerData[7] and return 6.
	/// </summary>
	public uint CountDestroyedCubes(int playerId, FasterList<CubeEntity> destroyedCubes)
	{
		Dictionary<uint, uint> playerData;
		uint totalSum = 0;

		for (int i = 0; i < destroyedCubes.Count; i++)
		{
			var cube = destroyedCubes[i];
			playerData = null;
			if (!_bonusDictionary.TryGetValue(playerId, out playerData))
			{
				playerData = new Dictionary<uint, uint>();
				_bonusDictionary.Add(playerId, playerData);
			}

			uint cubeType = cube.GetCubeData().cubeType.ID;
			if (!playerData.ContainsKey(cubeType))
				playerData.Add(cubeType, 0);

			playerData[cubeType]++;

			uint sum = CubeTypes.GetBonus(cube.GetCubeData().cubeType);
			totalSum += sum;
			_dispatchableCubesDamagedCalled = true;
		}

		return totalSum;
	}

	public void Tick(float elapsedTime)
	{
		if (_dispatchableCubesDamagedCalled)
		{
			_addTimePassed += elapsedTime;
			// Time only accumulates after a count has been recorded, so the 5-unit window starts
			// with the first destroyed cube after a flush.
			if (_addTimePassed >= DISPATCH_FREQUENCY)
				FlushCubeBonuses();
		}
	}

	IEnumerator FlushOnWorldSwitching()
	{
		if (!GameFlags.isServer)
			FlushCubeBonuses();

		yield break;
	}

	public void FlushCubeBonuses()
	{
		_dispatchableCubesDamagedCalled = false;
		_addTimePassed = 0;

		// The flag and the timer reset even when nothing is pending. The dictionary is cleared
		// only after the payload has been built from it.
		if (_bonusDictionary.Count > 0)
		{
			NetworkSender.SendEvent(NetworkEvents.NetworkEvent.DestroyCubesBonusRequest, new CubeBonusPayload(_bonusDictionary));
			_bonusDictionary.Clear();
		}
	}
}
