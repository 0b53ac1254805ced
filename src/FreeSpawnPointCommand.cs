/*
 * Picks a spawn point for a team and sends its position and rotation to one player as a network
 * event. Inject stores the payload, and Execute looks up the point from SpawnPointRepository using
 * teamId and the payload's czo. SendFreeSpawnPoint then addresses the event to the payload's xua.
 */
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal class FreeSpawnPointCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private SpawnPointRequestData playerSlot;

	private int teamId;

	[Inject]
	public SpawnPointStore SpawnPointRepository
	{
		private get;
		set;
	}

	[Inject]
	public NetworkEventDispatcher EventBus
	{
		get;
		set;
	}

	public ICommand Inject(object _)
	{
		// The as cast gives null for any other payload type, and Execute then throws when it reads
		// playerSlot.
		playerSlot = _ as SpawnPointRequestData;
		return this;
	}

	public void Execute()
	{
		GenerateNetworkSpawnPoint();
	}

	/// <summary>
	/// Because this method is virtual, a subclass can change how the event is sent.
	/// </summary>
	protected virtual void SendFreeSpawnPoint(int _supplierId, PlayerDeathEvent obj)
	{
		EventBus.SendPayloadToPlayer(NetworkEvents.NetworkEvent.FreeSpawnPoint, _supplierId, obj);
	}

	private void GenerateNetworkSpawnPoint()
	{
		SpawningPoint spawnPoint = SpawnPointRepository.__n822a79b5a4e5566905d12a05(teamId, playerSlot.czo);
		PlayerDeathEvent obj = new PlayerDeathEvent(((Component)spawnPoint).transform.position, ((Component)spawnPoint).transform.rotation, playerSlot.xua);
		// The same xua value goes into the event and is also used as the recipient id.
		SendFreeSpawnPoint(playerSlot.xua, obj);
	}
}
