using System.Collections;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class BattleEndCommand : ICommand
{
	private CommandBuilder battle;

	private IGameObjectFactory gameObjectFactory;

	private GameResultState gameStateService;

	private IScreenRouter guiService;

	private BroadcastHub hudService;

	private CubeCounter audioService;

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
	public IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	[Inject]
	public GameResultState GameStateService
	{
		private get
		{
			return gameStateService;
		}
		set
		{
			gameStateService = value;
		}
	}

	[Inject]
	public IScreenRouter GuiService
	{
		private get
		{
			return guiService;
		}
		set
		{
			guiService = value;
		}
	}

	[Inject]
	public BroadcastHub HudService
	{
		private get
		{
			return hudService;
		}
		set
		{
			hudService = value;
		}
	}

	[Inject]
	internal CubeCounter AudioService
	{
		private get
		{
			return audioService;
		}
		set
		{
			audioService = value;
		}
	}

	/// <summary>
	/// Marks the battle as lost first. It then builds the defeat object, plays its sound, and shows
	/// the stats screen only once that object's animation has finished.
	/// </summary>
	public void Execute()
	{
		GameStateService.SetResult(GameStateResult.Lost);
		HudService.exv(false);
		AudioService.Reset();
		GameObject gameObject = GameObjectFactory.Build(StringDecoder.GetString(-1602876221));
		EventManager.Instance.PostEvent(StringDecoder.GetString(-1602784645), EventAction.PlaySound);
		// The GameObject built here must have an Animation component, or the coroutine fails on
		// null.
		TaskRunner.Instance.Run(ShowStatsWhenAnimationEnds(gameObject.GetComponent<Animation>()), true);
	}

	/// <summary>
	/// Polls once per frame. If the animation never stops, the stats screen never opens.
	/// </summary>
	private IEnumerator ShowStatsWhenAnimationEnds(Animation animation)
	{
		while (animation.isPlaying)
		{
			yield return null;
		}
		GuiService.CloseCurrentScreenAndSwitchTo(GuiScreens.BattleStatsScreen, GuiInputType.Show);
	}
}
