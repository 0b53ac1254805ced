using Svelto.Context;
using Svelto.IoC;

internal sealed class KillBonusListener : IInjectionListener, IWaitForFrameworkDestruction
{
	private CubeDestructionService crosshairService;

	private GameplayRules playerService;

	private NetworkEventSender networkService;

	private CommandBuilder battleService;

	[Inject]
	public CubeDestructionService CrosshairService
	{
		private get
		{
			return crosshairService;
		}
		set
		{
			crosshairService = value;
		}
	}

	[Inject]
	public GameplayRules PlayerService
	{
		private get
		{
			return playerService;
		}
		set
		{
			playerService = value;
		}
	}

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
	public CommandBuilder BattleService
	{
		private get
		{
			return battleService;
		}
		set
		{
			battleService = value;
		}
	}

	/// <summary>
	/// Subscribes in OnDependenciesInjected and unsubscribes on framework destruction with the same
	/// method group, so the handler is removed cleanly.
	/// </summary>
	void IInjectionListener.OnDependenciesInjected()
	{
		CrosshairService.kxt(OnKill);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		CrosshairService.kxu(OnKill);
	}

	/// <summary>
	/// A bonus is sent only when the attacker passes the sck player check.
	/// </summary>
	private void OnKill(int attackerId, int targetId)
	{
		if (PlayerService.IsLocalPlayer(TargetType.Player, attackerId))
		{
			SendKillBonus(targetId);
		}
	}

	/// <summary>
	/// Runs the local build command first, then sends the kill bonus request carrying the target id
	/// to the server.
	/// </summary>
	private void SendKillBonus(int a)
	{
		BuildRequest value = new BuildRequest(a, PlayerService.GetLocalPlayerId(), 1u, BuildTier.DeathProcessor);
		BattleService.Build<BuildCommand>().Inject(ref value).Execute();
		NetworkService.SendEvent(NetworkEvents.NetworkEvent.KillBonusRequest, new ByteValueMessage(a));
	}
}
