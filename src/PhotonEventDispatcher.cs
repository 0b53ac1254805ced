/*
 * Routes incoming Photon events to listeners by event code and relays ready and closed
 * notifications to registered callbacks. The constructor subscribes the instance to the peer.
 * Listeners are built by the factory and treated as PhotonEventHandler. Their HandleEvent methods
 * are combined into one multicast delegate per code, which DispatchEvent looks up and invokes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;

internal abstract class PhotonEventDispatcher : IEventSubscriber, IEventDispatcher
{
	protected ClientPeerBase networkService;

	protected IListenerFactory listenerFactory;

	private Action onReady;

	private Action onClosed;

	/// <summary>
	/// Maps each event code to the combined HandleEvent delegates of every listener registered for
	/// that code.
	/// </summary>
	private Dictionary<int, Action<EventData>> eventHandlers = new Dictionary<int, Action<EventData>>();

	public PhotonEventDispatcher(IListenerFactory listenerFactory, ClientPeerBase networkService)
	{
		this.listenerFactory = listenerFactory;
		this.networkService = networkService;
		networkService.AddSubscriber(this);
	}

	/// <summary>
	/// Synchronized locks on this instance; AppendReadyHandler adds to the same delegate under
	/// that lock too.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddReadyHandler(Action handler)
	{
		onReady += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveReadyHandler(Action handler)
	{
		onReady -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddClosedHandler(Action handler)
	{
		onClosed += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveClosedHandler(Action handler)
	{
		onClosed -= handler;
	}

	public bool IsConnected()
	{
		return networkService.IsConnected();
	}

	public TListener AddListener<TListener>(Action callback) where TListener : IEventListenerBase
	{
		TListener listener = listenerFactory.CreateListener<TListener>(callback);
		// The factory must return a PhotonEventHandler here, since RegisterListener calls methods
		// on the cast result.
		RegisterListener(listener as PhotonEventHandler);
		return listener;
	}

	public TListener AddListener<TListener, TData>(Action<TData> callback) where TListener : IDataListener<TData>
	{
		TListener listener = listenerFactory.CreateListener<TListener, TData>(callback);
		RegisterListener(listener as PhotonEventHandler);
		return listener;
	}

	public TListener AddListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : IDualDataListener<TData1, TData2>
	{
		TListener listener = listenerFactory.CreateListener<TListener, TData1, TData2>(callback);
		RegisterListener(listener as PhotonEventHandler);
		return listener;
	}

	public void UnregisterAll()
	{
		// Drops all listener registrations and unsubscribes from the peer, while ready and closed
		// handlers stay attached.
		eventHandlers.Clear();
		networkService.RemoveSubscriber(this);
	}

	public void RemoveListener(ICallbackTarget listener)
	{
		UnregisterListener(listener as PhotonEventHandler);
	}

	public void DispatchEvent(EventData eventData)
	{
		// Events whose code has no registered handler are ignored.
		if (eventHandlers.ContainsKey(eventData.Code))
		{
			eventHandlers[eventData.Code](eventData);
		}
	}

	public void InvokeReady()
	{
		if (onReady != null)
		{
			// Handlers run in the order they were added.
			onReady();
		}
	}

	public void InvokeClosed()
	{
		if (onClosed != null)
		{
			onClosed();
		}
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AppendReadyHandler(Action handler)
	{
		onReady += handler;
	}

	protected void RegisterListener(PhotonEventHandler listener)
	{
		// The code is narrowed to a byte to match Photon's byte EventData.Code, so registration
		// and dispatch use the same key.
		int code = (byte)listener.GetEventCode();
		if (!eventHandlers.ContainsKey(code))
		{
			// The first listener for a code creates the entry, and later ones are appended to the
			// same multicast delegate.
			eventHandlers.Add(code, listener.HandleEvent);
			return;
		}
		eventHandlers[code] += listener.HandleEvent;
	}

	private void UnregisterListener(PhotonEventHandler listener)
	{
		int code = (byte)listener.GetEventCode();
		if (eventHandlers.ContainsKey(code))
		{
			// When only one delegate remains, the entry is removed instead of subtracted, so
			// DispatchEvent never finds a null delegate under a key.
			if (eventHandlers[code].GetInvocationList().Length > 1)
			{
				eventHandlers[code] -= listener.HandleEvent;
			}
			else
			{
				eventHandlers.Remove(code);
			}
		}
	}
}
