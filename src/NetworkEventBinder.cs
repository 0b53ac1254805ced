using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.ES;

/// <summary>
/// Maps network events to commands and, for events bound with a payload type, rebuilds that payload
/// from the received bytes before dispatch.
/// </summary>
internal sealed class NetworkEventBinder : NetworkEventDispatcher
{
	public NetworkEventBinder()
	{
		commandDispatcher = new CommandDispatcher();
	}

	[Svelto.IoC.Inject]
	public NetworkEventSender NetworkSender
	{
		private get
		{
			return networkSender;
		}

		set
		{
			networkSender = value;
		}
	}

	public void BindCommand(NetworkEvents.NetworkEvent networkEvent, Svelto.Command.ICommand command)
	{
		commandDispatcher.Register(networkEvent, command);
	}

	/// <summary>
	/// Rebinding an event replaces its payload type, so the last call wins.
	/// </summary>
	public void BindCommand<T>(NetworkEvents.NetworkEvent networkEvent, Svelto.Command.ICommand command) where T : SerializablePayload
	{
		commandDispatcher.Register(networkEvent, command);

		if (payloadTypes.ContainsKey(networkEvent))
		{
			payloadTypes[networkEvent] = typeof(T);
		}
		else
		{
			payloadTypes.Add(networkEvent, typeof(T));
		}
	}

	/// <summary>
	/// Every send path serializes the payload and hands the sender the event, its target player
	/// (0, the server, when none is given) and the bytes.
	/// </summary>
	public override void SendPayloadToPlayer(NetworkEvents.NetworkEvent networkEvent, int playerId, SerializablePayload payload)
	{
		byte[] data = payload.Serialize();
		NetworkSender.Send(networkEvent, playerId, data);
	}

	public void SendPayloadArray(NetworkEvents.NetworkEvent networkEvent, int[] playerIds, SerializablePayload payload)
	{
		byte[] data = payload.Serialize();
		foreach (int playerId in playerIds)
			NetworkSender.Send(networkEvent, playerId, data);
	}

	public void SendPayload(NetworkEvents.NetworkEvent networkEvent, SerializablePayload payload)
	{
		byte[] data = payload.Serialize();
		NetworkSender.Send(networkEvent, 0, data);
	}

	/// <summary>
	/// A target of zero sends nothing and skips serialization.
	/// </summary>
	public void SendPayloadIfTargeted(NetworkEvents.NetworkEvent networkEvent, int target, SerializablePayload payload)
	{
		if (target == 0)
		{
			return;
		}

		byte[] data = payload.Serialize();
		NetworkSender.Send(networkEvent, target, data);
	}

	/// <summary>
	/// Events with no recorded payload type are ignored here, even if a command is registered for
	/// them.
	/// </summary>
	public void DispatchReceived<T>(NetworkEvents.NetworkEvent networkEvent, T sender, byte[] data)
	{
		if (payloadTypes.ContainsKey(networkEvent))
		{
			if (typeof(SerializablePayload).IsAssignableFrom(payloadTypes[networkEvent]))
			{
				// The payload type must have a public constructor taking a byte array, which
				// deserializes the data.
				SerializablePayload payload = Activator.CreateInstance(payloadTypes[networkEvent], new object[] { data }) as SerializablePayload;
				commandDispatcher.Dispatch(networkEvent, payload);
			}
			else
			{
				commandDispatcher.Dispatch(networkEvent, new object[] { });
			}
		}
	}

	private CommandDispatcher commandDispatcher;
	private Dictionary<NetworkEvents.NetworkEvent, Type> payloadTypes = new Dictionary<NetworkEvents.NetworkEvent, Type>();
	private NetworkEventSender networkSender;
}
