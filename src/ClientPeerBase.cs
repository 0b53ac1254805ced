using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

/// <summary>
/// Base of the game's Photon peers. Connect starts one connection attempt that every caller waits
/// on; the peer is ready once it is connected (encrypted where its settings ask for it) and has
/// joined its lobby. Requests are matched to responses by operation code, in the order they were
/// sent, and incoming events go to the subscribed dispatchers.
/// </summary>
internal abstract class ClientPeerBase : LoadBalancingPeer, IPhotonPeerListener, ConnectedPeer
{
    private readonly string _name;
    private readonly List<IEventDispatcher> _subscribers = new List<IEventDispatcher>();
    private readonly Dictionary<byte, Queue<PendingRequest>> _pending = new Dictionary<byte, Queue<PendingRequest>>();
    private Action<ConnectedPeer> _onConnected;
    private Action<Exception> _onConnectFailed;
    private PeerServiceBehaviour _service;
    private int _connectAttempts;
    private bool _ready;
    private Action _onConnecting;
    private Action _onDisconnected;
    private Action _onFailure;
    private Action _onClosed;

    /// <summary>
    /// True while a connection attempt runs.
    /// </summary>
    protected bool IsConnectionStarted;

    /// <summary>
    /// Set when the server turned the session down; the peer then counts as not connected and the
    /// next Connect starts over.
    /// </summary>
    protected bool fnf;

    /// <summary>
    /// Callbacks waiting for the connection; each runs once, when the peer is next ready.
    /// </summary>
    protected Action ConnectedCallbacks;

    protected ClientPeerBase(string name, ConnectionProtocol protocol) : base(protocol)
    {
        _name = name;
        Listener = this;
    }

    protected abstract string GetAppName();
    protected abstract string GetServerAddress();
    protected abstract string GetLobbyName();
    protected abstract string GetVersion();
    protected abstract int GetMaxRetries();
    protected abstract int GetMaxQueueSize();
    protected abstract int GetTimeoutMs();
    protected abstract int SendQueueSize();
    protected abstract int GetRetryCount();
    protected abstract int GetConnectAttempts();
    protected abstract int GetUpdateIntervalMs();
    protected abstract byte GetChannelId();
    protected abstract bool IsEncryptionEnabled();
    protected abstract byte GetPriority();
    protected abstract int GetDisconnectTimeoutMs();

    public bool IsConnected()
    {
        return _ready && !fnf && PeerState == PeerStateValue.Connected;
    }

    /// <summary>
    /// Calls onConnected at once when the peer is ready; otherwise when the attempt under way (or
    /// one started now) succeeds, and onFailed when it fails.
    /// </summary>
    public void Connect(Action<ConnectedPeer> onConnected, Action<Exception> onFailed)
    {
        if (IsConnected())
        {
            onConnected(this);
            return;
        }
        _onConnected += onConnected;
        _onConnectFailed += onFailed;
        if (!IsConnectionStarted || PeerState == PeerStateValue.Disconnected)
        {
            StartConnection();
        }
    }

    /// <summary>
    /// Starts connecting unless an attempt is under way; ConnectedCallbacks hear when it is done.
    /// </summary>
    protected void Connect()
    {
        if (!IsConnectionStarted || PeerState == PeerStateValue.Disconnected)
        {
            StartConnection();
        }
    }

    /// <summary>
    /// Closes the connection and forgets its state, so the next Connect starts over.
    /// </summary>
    protected void ResetConnection()
    {
        _ready = false;
        fnf = false;
        IsConnectionStarted = false;
        Disconnect();
        if (_onClosed != null)
            _onClosed();
    }

    /// <summary>
    /// Runs after the peer lost its connection and told its subscribers.
    /// </summary>
    protected virtual void HandleDisconnect()
    {
    }

    protected void RegisterConnectingHandler(Action handler)
    {
        _onConnecting += handler;
    }

    protected void RegisterDisconnectedHandler(Action handler)
    {
        _onDisconnected += handler;
    }

    protected void RegisterFailureHandler(Action handler)
    {
        _onFailure += handler;
    }

    protected void RegisterClosedHandler(Action handler)
    {
        _onClosed += handler;
    }

    public void AddSubscriber(IEventDispatcher subscriber)
    {
        _subscribers.Add(subscriber);
    }

    public void RemoveSubscriber(IEventDispatcher subscriber)
    {
        _subscribers.Remove(subscriber);
    }

    /// <summary>
    /// Sends an operation whose answer nobody waits for; onError hears when it could not be sent.
    /// </summary>
    public void SendOperation(OperationRequest request, Action<Exception> onError, bool encrypt, byte channelId)
    {
        if (!OpCustom(request, true, channelId, encrypt))
        {
            onError(new Exception("Operation " + request.OperationCode + " was not sent: the peer is not connected"));
        }
    }

    public void SendRequest(OperationRequest request, Action<OperationResponse> onResponse, Action<Exception> onError)
    {
        if (!IsConnected())
        {
            onError(new Exception("Operation " + request.OperationCode + " was not sent: the peer is not connected"));
            return;
        }
        Queue<PendingRequest> queue;
        if (!_pending.TryGetValue(request.OperationCode, out queue))
        {
            queue = new Queue<PendingRequest>();
            _pending.Add(request.OperationCode, queue);
        }
        queue.Enqueue(new PendingRequest(onResponse, onError));
        SendOperation(request, onError, IsEncryptionEnabled(), GetChannelId());
    }

    public virtual void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            case StatusCode.Connect:
                if (IsEncryptionEnabled())
                    EstablishEncryption();
                else
                    JoinOrCreateLobby();
                break;
            case StatusCode.EncryptionEstablished:
                JoinOrCreateLobby();
                break;
            case StatusCode.ExceptionOnConnect:
                if (_connectAttempts < GetConnectAttempts())
                    ConnectToServer();
                else
                    fob(new Exception("Could not connect to " + GetServerAddress() + " after " + _connectAttempts + " attempts"));
                break;
            case StatusCode.Disconnect:
                OnDisconnected();
                break;
        }
    }

    public virtual void OnOperationResponse(OperationResponse operationResponse)
    {
        // While connecting, the JoinGame answer decides whether the lobby was joined.
        if (IsConnectionStarted && !_ready && operationResponse.OperationCode == OperationCode.JoinGame)
        {
            if (operationResponse.ReturnCode == 0)
                OnPeerReady();
            else
                fob(new Exception(operationResponse.DebugMessage));
            return;
        }
        Queue<PendingRequest> queue;
        if (_pending.TryGetValue(operationResponse.OperationCode, out queue) && queue.Count > 0)
        {
            queue.Dequeue().onResponse(operationResponse);
        }
    }

    public virtual void OnEvent(EventData eventData)
    {
        foreach (IEventDispatcher subscriber in _subscribers.ToArray())
        {
            subscriber.DispatchEvent(eventData);
        }
    }

    /// <summary>
    /// The data sent with the connection; by default the client version.
    /// </summary>
    protected virtual string GetEacAuthData()
    {
        return GetVersion();
    }

    /// <summary>
    /// Runs once connected; peers with a lobby join it here and call OnPeerReady when they are in.
    /// </summary>
    protected virtual void JoinOrCreateLobby()
    {
        OnPeerReady();
    }

    protected virtual void OnPeerReady()
    {
        fof();
    }

    /// <summary>
    /// The name the peer was made with.
    /// </summary>
    protected string fnr()
    {
        return _name;
    }

    /// <summary>
    /// The peer is ready: the callers waiting on Connect and the subscribers hear it.
    /// </summary>
    protected void fof()
    {
        IsConnectionStarted = false;
        _ready = true;
        Action<ConnectedPeer> onConnected = _onConnected;
        _onConnected = null;
        _onConnectFailed = null;
        if (onConnected != null)
            onConnected(this);
        Action connectedCallbacks = ConnectedCallbacks;
        ConnectedCallbacks = null;
        if (connectedCallbacks != null)
            connectedCallbacks();
        foreach (IEventDispatcher subscriber in _subscribers.ToArray())
        {
            subscriber.InvokeReady();
        }
    }

    /// <summary>
    /// Reports a failed connection to the callers waiting on Connect.
    /// </summary>
    protected void fob(Exception exception)
    {
        IsConnectionStarted = false;
        Action<Exception> onFailed = _onConnectFailed;
        _onConnected = null;
        _onConnectFailed = null;
        if (onFailed != null)
            onFailed(exception);
        if (_onFailure != null)
            _onFailure();
    }

    private void StartConnection()
    {
        if (PeerState != PeerStateValue.Disconnected)
            Disconnect();
        IsConnectionStarted = true;
        fnf = false;
        _ready = false;
        _connectAttempts = 0;
        if (_onConnecting != null)
            _onConnecting();
        // Photon hands on what came in only when serviced; Unity runs the service from Update.
        if (_service == null)
        {
            _service = new GameObject("PhotonPeerService").AddComponent<PeerServiceBehaviour>();
            _service.SetPeer(this);
        }
        ConnectToServer();
        // Requests still waiting belong to the connection that is gone.
        FailPendingRequests(new Exception("The connection to " + GetServerAddress() + " was replaced"));
    }

    private void ConnectToServer()
    {
        _connectAttempts++;
        Connect(GetServerAddress(), GetAppName(), GetEacAuthData());
    }

    private void OnDisconnected()
    {
        bool wasConnecting = IsConnectionStarted;
        _ready = false;
        Exception lost = new Exception("Disconnected from " + GetServerAddress());
        if (wasConnecting && !fnf)
            fob(lost);
        IsConnectionStarted = false;
        FailPendingRequests(lost);
        foreach (IEventDispatcher subscriber in _subscribers.ToArray())
        {
            subscriber.InvokeClosed();
        }
        if (_onDisconnected != null)
            _onDisconnected();
        HandleDisconnect();
    }

    private void FailPendingRequests(Exception exception)
    {
        List<PendingRequest> pending = new List<PendingRequest>();
        foreach (Queue<PendingRequest> queue in _pending.Values)
            pending.AddRange(queue);
        _pending.Clear();
        foreach (PendingRequest request in pending)
            request.onError(exception);
    }

    private sealed class PendingRequest
    {
        internal readonly Action<OperationResponse> onResponse;
        internal readonly Action<Exception> onError;

        internal PendingRequest(Action<OperationResponse> onResponse, Action<Exception> onError)
        {
            this.onResponse = onResponse;
            this.onError = onError;
        }
    }
}
