using Svelto.Command;
using Svelto.IoC;

internal sealed class PitSpawnPointCommand : ICommand
{
	private NetworkEventSender networkService;

	private CommandBuilder battle;

	private SpawnPointDirectory playerDataService;

	[Inject]
	public NetworkEventSender NetworkService
	{
		private get
		{
			return networkService;
		}
		set
		{
			networkService = value;
		}
	}

	[Inject]
	public CommandBuilder Battle
	{
		private get
		{
			return battle;
		}
		set
		{
			battle = value;
		}
	}

	[Inject]
	public SpawnPointDirectory PlayerDataService
	{
		private get
		{
			return playerDataService;
		}
		set
		{
			playerDataService = value;
		}
	}

	/// <summary>
	/// Asks the server for a pit spawn point for the local player. It sends the player's identifier
	/// and whether their machine has a mega module.
	/// </summary>
	public void Execute()
	{
		string text = SessionContext.GetInstance().GetDataCenter();
		MachineContext machineContext = PlayerDataService.ozo(text);
		SpawnPointRequestData value = new SpawnPointRequestData(text, machineContext.Info.hasMegaModule);
		NetworkService.SendEvent(NetworkEvents.NetworkEvent.RequestPitSpawnPoint, value);
	}
}
