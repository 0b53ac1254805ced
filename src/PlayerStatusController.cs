/*
 * Drives a player-status tooltip from game events. When the local player is destroyed or the game
 * resets, it waits TOOLTIP_DELAY seconds and raises the selection event with true; when the local
 * player's entity is built, it raises the event with false at once. Game listeners are added once
 * dependencies are injected and removed on framework destruction, while tooltip handlers subscribe
 * through AddTooltipListener. Each raise also posts the tooltip appear or disappear audio event.
 */
using System;
using System.Collections;
using Fabric;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal class PlayerStatusController : GameBehaviour, IInjectionListener, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	private event Action<int, bool>		pPlayerSelectionChanged;

	private const float TOOLTIP_DELAY = 3f;

	[Inject]
	internal            CubeDestructionService       EventBus                                { private get; set; }

	[Inject]
	internal            GameEventSource              PlayerEvents                            { private get; set; }

	[Inject]
	internal            GameRules                    TeamMembership                          { private get; set; }

	[Inject]
	internal            GameplayRules                TargetSelector                          { private get; set; }

	[Inject]
	internal            IGameObjectFactory           GameObjectFactory                       { get; set; }

	[Inject]
	internal            EntryRegistry                PlayerStatus                            { private get; set; }

	void IInjectionListener.OnDependenciesInjected()
	{
		EventBus.AddPlayerDestroyedListener(OnPlayerDestroyed);
		PlayerEvents.AddEntityBuiltListener(OnEntityBuilt);
		EventBus.AddResetListener(OnReset);
	}

	public void OnFrameworkDestroyed()
	{
		EventBus.RemovePlayerDestroyedListener(OnPlayerDestroyed);
		PlayerEvents.RemoveEntityBuiltListener(OnEntityBuilt);
		EventBus.RemoveResetListener(OnReset);
	}

	public virtual void OnFrameworkInitialized()
	{
		var dummyGameObject = GameObjectFactory.Build(StringDecoder.GetString(-1602874042));
		dummyGameObject.SetActive(false);
	}

	public void AddTooltipListener(Action<int, bool> pHandler)
	{
		pPlayerSelectionChanged += pHandler;
	}

	public void RemoveTooltipListener(Action<int, bool> pHandler)
	{
		pPlayerSelectionChanged -= pHandler;
	}

	void OnEntityBuilt(EntityBuildArgs args)
	{
		// Only the local player's build raises the event, with connected false.
		if (TargetSelector.IsLocalPlayer(TargetType.Player, args.playerId))
			OnPlayerSelectionChanged(args.playerId, false);
	}

	void OnReset()
	{
		TaskRunner
			.Instance
			.Run(ShowTooltipAfterDelay(TOOLTIP_DELAY, TargetSelector.GetLocalPlayerId()), true);
	}

	void OnPlayerDestroyed(int playerId, int targetId)
	{
		// Only the local player's destruction schedules the tooltip, which then shows targetId.
		if (TargetSelector.IsLocalPlayer(TargetType.Player, playerId))
			TaskRunner
				.Instance
				.Run(ShowTooltipAfterDelay(TOOLTIP_DELAY, targetId), true);
	}

	IEnumerator ShowTooltipAfterDelay(float delay, int targetId)
	{
		// Counts down by frame time, yielding once per frame; at 60 frames a second, a 3-second
		// delay takes about 180 frames.
		while ((delay -= Time.deltaTime) > 0) { yield return null; }

		// A target no longer in PlayerStatus falls back to the local player.
		if (false == PlayerStatus.Contains(targetId))
			targetId = TargetSelector.GetLocalPlayerId();

		OnPlayerSelectionChanged(targetId, true);
	}

	void OnPlayerSelectionChanged(int playerId, bool connected)
	{
		// With no handler subscribed, neither the event nor the tooltip audio fires.
		if (null != pPlayerSelectionChanged)
		{
			pPlayerSelectionChanged(playerId, connected);
			OnToolTipState(connected);
		}
	}

	void OnToolTipState(bool hasJoined)
	{
		if(hasJoined)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear));
		}
		else
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear));
		}

	}
}
