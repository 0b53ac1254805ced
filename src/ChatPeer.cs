/// <summary>
/// Runs a TCP Photon chat connection. Each outgoing call builds a parameter dictionary keyed by
/// byte codes and passes an OperationRequest to SendOperation together with an error callback.
/// OnEvent decodes incoming events and delivers them to listeners registered by id.
/// SendRequestWithCallback pairs each request with a GUID string in _actions, so
/// OnOperationResponse can route the matching return code back to it. The connection settings come
/// from the constant-returning overrides that the base peer reads.
/// </summary>
internal sealed class ChatPeer : ClientPeerBase, IChatView {
    /// <summary>
    /// Maps listener ids to listeners, held only through weak references. Channel messages are
    /// matched on the sub-channel string, and mothership messages on the text of
    /// ChannelType.Mothership. An entry whose target has been collected stays here until
    /// RemoveListener, and a warning is logged for it on each delivery.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<string, Svelto.DataStructures.WeakReference<IChatEventListener>> _chatListeners;
    /// <summary>
    /// Holds pending callbacks for operation 2, keyed by the GUID string sent under parameter key
    /// 0. An entry is added when the request is sent and removed either when its response arrives
    /// or when the send fails.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<string, System.Action<ChatServiceLayer.ChatReturnCode>> _actions;
    public ChatPeer(string channelName) : base(channelName, ExitGames.Client.Photon.ConnectionProtocol.Tcp)
    {
        _chatListeners = new System.Collections.Generic.Dictionary<string, Svelto.DataStructures.WeakReference<IChatEventListener>>();
        _actions = new System.Collections.Generic.Dictionary<string, System.Action<ChatServiceLayer.ChatReturnCode>>();
    }

    /// <summary>
    /// Keys 8, 10 and 11 are always sent. Key 2 is added only for a non-null toPlayer, and key 12
    /// only for a positive conversationId, so the default of 0, or any negative value, sends no
    /// conversation at all.
    /// </summary>
    public void PublishMessage(ChatSubChannel subChannel, string message, System.Action<System.Exception> onError, string toPlayer = null, bool hideFromGameSimLog = true, int conversationId = 0)
    {
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> {
            { 8, message },
            { 10, subChannel },
            { 11, hideFromGameSimLog }
        };
        if (toPlayer != null)
        {
            parameters[2] = toPlayer;
        }
        if (conversationId > 0)
        {
            parameters[12] = conversationId;
        }
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 7,
            Parameters = parameters
        };
        SendOperation(operationRequest, onError, false, 0);
    }

    /// <summary>
    /// Throws once the peer is already connected, so callbacks must be added before the connection
    /// completes. Further calls made while connecting only add more callbacks, because Connect runs
    /// only when no connection has been started.
    /// </summary>
    public void AddConnectedCallback(System.Action registrationCompleteCallback)
    {
        if (IsConnected())
            throw new System.Exception(StringDecoder.GetString(-1602799922));
        ConnectedCallbacks += registrationCompleteCallback;
        if (!IsConnectionStarted)
        {
            Connect();
        }
    }

    /// <summary>
    /// An unknown id is a no-op apart from the log line.
    /// </summary>
    public void RemoveListener(string id)
    {
        Utility.Console.Log(StringDecoder.GetString(-1602799845) + id);
        if (_chatListeners.ContainsKey(id))
        {
            _chatListeners.Remove(id);
        }
    }

    public bool IsOnline()
    {
        return IsConnected();
    }

    /// <summary>
    /// Reports true as soon as a connection has been started, even before IsOnline does.
    /// </summary>
    public bool IsReady()
    {
        return IsConnectionStarted;
    }

    /// <summary>
    /// The default of -1 means key 13 is left out. Any other value, including 0, is sent as the
    /// last message id.
    /// </summary>
    public void JoinChannel(ChatChannel.ChannelType chatChannelType, string channelName, System.Action<System.Exception> onError, int lastMessageId = -1)
    {
        System.Console.WriteLine(StringDecoder.GetString(-1602799840) + channelName);
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> {
            { 1, chatChannelType },
            { 3, channelName }
        };
        if (lastMessageId != -1)
        {
            parameters[13] = lastMessageId;
        }
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 1,
            Parameters = parameters
        };
        SendOperation(operationRequest, onError, false, 0);
    }

    /// <summary>
    /// Uses the same operation code as JoinChannel, but sends the name under key 4 instead of key
    /// 3, and the channel type is fixed to Mothership.
    /// </summary>
    public void JoinMothership(string name, System.Action<System.Exception> onError)
    {
        System.Console.WriteLine(StringDecoder.GetString(-1602799780));
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> {
            { 1, ChatChannel.ChannelType.Mothership },
            { 4, name }
        };
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 1,
            Parameters = parameters
        };
        SendOperation(operationRequest, onError, false, 0);
    }

    /// <summary>
    /// When offline, this only logs a warning and returns, and onError is not called.
    /// </summary>
    public void SubscribeToChannel(string channelName, System.Action<System.Exception> onError)
    {
        if (!IsConnected())
        {
            Utility.Console.LogWarning(StringDecoder.GetString(-1602799746));
            return;
        }
        Utility.Console.Log(StringDecoder.GetString(-1602800417) + channelName);
        if (!IsConnected())
        {
            Utility.Console.LogWarning(StringDecoder.GetString(-1602799715));
            return;
        }
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> { { 3, channelName } };
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 5,
            Parameters = parameters
        };
        SendOperation(operationRequest, onError, false, 0);
    }

    /// <summary>
    /// The mothership is identified by its channel type under key 1 rather than by a channel name
    /// under key 3.
    /// </summary>
    public void SubscribeToMothership(System.Action<System.Exception> onError)
    {
        if (!IsConnected())
        {
            Utility.Console.LogWarning(StringDecoder.GetString(-1602799746));
            return;
        }
        Utility.Console.Log(StringDecoder.GetString(-1602799672));
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> { { 1, ChatChannel.ChannelType.Mothership } };
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 5,
            Parameters = parameters
        };
        SendOperation(operationRequest, onError, false, 0);
    }

    /// <summary>
    /// Every field is read by a fixed key and unboxed to a fixed type. The sender rank and channel
    /// type arrive as boxed ints and are converted to their enums.
    /// </summary>
    public override void OnEvent(ExitGames.Client.Photon.EventData eventData)
    {
        switch ((ChatServiceLayer.Photon.ChatEventCode) eventData.Code)
        {
            case ChatServiceLayer.Photon.ChatEventCode.ChatMessage:
            {
                string text = (string) eventData.Parameters[5];
                string senderName = (string) eventData.Parameters[2];
                int num = (int) eventData.Parameters[7];
                LabelKey senderRank = (LabelKey) (int) eventData.Parameters[20];
                int score = (int) eventData.Parameters[21];
                bool isLive = (bool) eventData.Parameters[6];
                bool hideFromNetwork = (bool) eventData.Parameters[15];
                bool hideFromGameSimLog = (bool) eventData.Parameters[16];
                ChatChannel.ChannelType channelType = (ChatChannel.ChannelType) (int) eventData.Parameters[1];
                // Mothership messages read neither key 14, key 19 nor key 3. They are routed to
                // the listener registered under the Mothership name, and both hide flags are
                // passed as false.
                if (channelType == ChatChannel.ChannelType.Mothership)
                {
                    ReceiveMothershipMessage(text, senderName, num, isLive, hideFromNetwork, hideFromGameSimLog, senderRank, score);
                }
                else
                {
                    bool hideFromMothership = (bool) eventData.Parameters[14];
                    bool hideFromChannel = (bool) eventData.Parameters[19];
                    string subChannel = (string) eventData.Parameters[3];
                    ReceiveChannelMessage(subChannel, text, senderName, num, isLive, hideFromNetwork, hideFromGameSimLog, senderRank, score, hideFromChannel, hideFromMothership);
                }
                break;
            }
            case ChatServiceLayer.Photon.ChatEventCode.PrivateChatMessage:
            {
                string message = (string) eventData.Parameters[5];
                string sender = (string) eventData.Parameters[2];
                int chatMessageId = (int) eventData.Parameters[7];
                bool isLive = (bool) eventData.Parameters[6];
                ReceivePrivateMessage(message, sender, chatMessageId, isLive);
                break;
            }
            default:
            {
                break;
            }
        }
        // The base handler runs after the local dispatch for every event code, including codes
        // this switch ignores.
        base.OnEvent(eventData);
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        // Only responses to operation 2 consult _actions. The GUID comes back under key 0, its
        // callback gets the return code, and the entry is then removed, so each callback fires
        // once.
        if (operationResponse.OperationCode == 2)
        {
            string async = (string) operationResponse.Parameters[0];
            _actions[async]((ChatServiceLayer.ChatReturnCode) operationResponse.ReturnCode);
            _actions.Remove(async);
        }
        base.OnOperationResponse(operationResponse);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate id, so an id must be removed before a listener is
    /// registered under it again.
    /// </summary>
    public void AddListener(string id, IChatEventListener chatListener)
    {
        Utility.Console.Log(StringDecoder.GetString(-1602799639) + id);
        _chatListeners.Add(id, new Svelto.DataStructures.WeakReference<IChatEventListener>(chatListener));
    }

    /// <summary>
    /// The callback entry is stored before SendOperation so that OnOperationResponse can find it by
    /// GUID. The GUID is sent under key 0, and every ToString call on the same Guid gives the same
    /// string.
    /// </summary>
    public void SendRequestWithCallback(ChatChannel.ChannelType chatChannelType, string channelName, string authTicket, System.Action onSuccess, System.Action<ChatReasonCode> onError, System.Action<System.Exception> onChatError, bool autoClaimOnCreate = true)
    {
        System.Guid guid = System.Guid.NewGuid();
        // The stored lambda captures both outcome callbacks, and HandleRequestResponse chooses
        // between them once the return code is known.
        _actions.Add(guid.ToString(), returnCode => HandleRequestResponse(returnCode, onSuccess, onError));
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> {
            { 1, chatChannelType },
            { 3, channelName },
            { 2, authTicket },
            { 14, autoClaimOnCreate },
            { 0, guid.ToString() }
        };
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 2,
            Parameters = parameters
        };
        // A request that was not sent gets no response, so its callback entry goes with the failure.
        SendOperation(operationRequest, delegate(System.Exception exception) { _actions.Remove(guid.ToString()); onChatError(exception); }, false, 0);
    }

    /// <summary>
    /// Uses operation 3, with the caller's request id under key 0 and the status under key 8. The
    /// player name goes under key 2, the same key PublishMessage uses for the recipient.
    /// </summary>
    public void SendStatusUpdate(string status, string playerName, string requestId, System.Action onSuccess, System.Action<System.Exception> onChatError)
    {
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object> {
            { 0, requestId },
            { 8, status },
            { 2, playerName }
        };
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest {
            OperationCode = 3,
            Parameters = parameters
        };
        SendOperation(operationRequest, onChatError, false, 0);
    }

    /// <summary>
    /// These overrides return fixed values to the base peer. None depends on instance state, so
    /// changing one changes it for every ChatPeer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxQueueSize()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetServerAddress()
    {
        return StringDecoder.GetString(-1602801604);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetVersion()
    {
        return StringDecoder.GetString(-1602801619);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetRetryCount()
    {
        return 2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetChannelId()
    {
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetDisconnectTimeoutMs()
    {
        return 10000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool IsEncryptionEnabled()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetPriority()
    {
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int SendQueueSize()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetTimeoutMs()
    {
        return 30000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetConnectAttempts()
    {
        return 5;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetUpdateIntervalMs()
    {
        return 2000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetLobbyName()
    {
        return StringDecoder.GetString(-1602801582);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetAppName()
    {
        return StringDecoder.GetString(-1602801590);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxRetries()
    {
        return 100;
    }

    /// <summary>
    /// Logs and hands the cleanup to ResetConnection in the base peer.
    /// </summary>
    protected override void HandleDisconnect()
    {
        Utility.Console.Log(StringDecoder.GetString(-1602801563));
        ResetConnection();
    }

    /// <summary>
    /// Has three outcomes. A live listener receives the entry. A listener whose target has been
    /// collected gets a warning, and its entry stays in the dictionary. An unknown channel id gets
    /// an error log, and the message is dropped.
    /// </summary>
    void ReceiveChannelMessage(string channelId, string message, string senderName, int messageId, bool isLive, bool hideFromNetwork, bool hideFromGameSimLog, LabelKey senderRank, int score, bool hideFromChannel, bool hideFromMothership)
    {
        EntryDefinition chatMessage = new EntryDefinition(message, messageId, hideFromChannel, isLive, hideFromNetwork, hideFromGameSimLog, senderName, hideFromMothership, senderRank, score, false);
        Svelto.DataStructures.WeakReference<IChatEventListener> weakRef;
        if (_chatListeners.TryGetValue(channelId, out weakRef))
        {
            IChatEventListener chatEventListener = weakRef.Target;
            if (chatEventListener != null)
            {
                chatEventListener.OnMessageReceived(chatMessage, this);
            }
            else
            {
                Utility.Console.LogWarning(string.Format(StringDecoder.GetString(-1602801482), channelId));
            }
        }
        else
        {
            Utility.Console.LogError(StringDecoder.GetString(-1602801409) + channelId);
        }
    }

    /// <summary>
    /// The channel id is the enum name of Mothership, so a listener only receives these messages if
    /// it was registered under exactly that string.
    /// </summary>
    void ReceiveMothershipMessage(string message, string senderName, int messageId, bool isLive, bool hideFromNetwork, bool hideFromGameSimLog, LabelKey senderRank, int score)
    {
        ReceiveChannelMessage(ChatChannel.ChannelType.Mothership.ToString(), message, senderName, messageId, isLive, hideFromNetwork, hideFromGameSimLog, senderRank, score, false, false);
    }

    /// <summary>
    /// A return code of 0 means success. Any other code is converted to ChatReasonCode by its
    /// numeric value, so a return code of 3 reaches onError as (ChatReasonCode)3.
    /// </summary>
    void HandleRequestResponse(ChatServiceLayer.ChatReturnCode returnCode, System.Action onSuccess, System.Action<ChatReasonCode> onError)
    {
        if (returnCode != 0)
        {
            onError((ChatReasonCode) returnCode);
        }
        else
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Private messages are not matched by id but broadcast to every registered listener. With
    /// three entries, one of them collected, two listeners get the message and one warning is
    /// logged.
    /// </summary>
    void ReceivePrivateMessage(string message, string sender, int chatMessageId, bool isLive)
    {
        PrivateChatEntry chatMessage = new PrivateChatEntry(message, sender);
        foreach (System.Collections.Generic.KeyValuePair<string, Svelto.DataStructures.WeakReference<IChatEventListener>> keyValuePair in _chatListeners)
        {
            IChatEventListener chatEventListener = keyValuePair.Value.Target;
            if (chatEventListener != null)
            {
                chatEventListener.OnMessageReceived(chatMessage, this);
            }
            else
            {
                Utility.Console.LogWarning(string.Format(StringDecoder.GetString(-1602801482), keyValuePair.Key));
            }
        }
    }

    /// <summary>
    /// These four methods only forward to the base peer's registration methods.
    /// </summary>
    internal void AddConnectingHandler(System.Action handler)
    {
        RegisterConnectingHandler(handler);
    }

    internal void AddDisconnectedHandler(System.Action handler)
    {
        RegisterDisconnectedHandler(handler);
    }

    internal void AddFailureHandler(System.Action handler)
    {
        RegisterFailureHandler(handler);
    }

    internal void AddClosedHandler(System.Action handler)
    {
        RegisterClosedHandler(handler);
    }
}
