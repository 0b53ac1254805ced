/// <summary>
/// Lobby peer over TCP. The values below feed the base peer's settings.
/// </summary>
internal sealed class PhotonLobbyClient : ClientPeerBase
{
    public PhotonLobbyClient(string address) : base(address, ExitGames.Client.Photon.ConnectionProtocol.Tcp)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetAppName()
    {
        return StringDecoder.GetString(-1602797944);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetServerAddress()
    {
        return StringDecoder.GetString(-1602875107);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetLobbyName()
    {
        return StringDecoder.GetString(-1602875075);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetVersion()
    {
        return StringDecoder.GetString(-1602801619);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxRetries()
    {
        // The base peer gets 50 reconnect attempts, a queue limit of 200 and a disconnect timeout
        // of 30000 ms, which is 30 s.
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxQueueSize()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetTimeoutMs()
    {
        return 30000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int SendQueueSize()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetRetryCount()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetConnectAttempts()
    {
        return 5;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetUpdateIntervalMs()
    {
        // Pings go every 500 ms and keep-alive every 10000 ms, which is 10 s.
        return 500;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetChannelId()
    {
        // Encryption is off, and mode 0 and IsEncrypted false must agree.
        return 0;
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
    protected override int GetDisconnectTimeoutMs()
    {
        return 10000;
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Return code 10 throws here instead of reaching the base handler. Every other code is
        // passed on.
        if (response.ReturnCode == 10)
        {
            throw new System.Exception(StringDecoder.GetString(-1602875054));
        }
        base.OnOperationResponse(response);
    }

    protected override void JoinOrCreateLobby()
    {
        Utility.Console.Log(StringDecoder.GetString(-1602874961));
        ExitGames.Client.Photon.LoadBalancing.RoomOptions roomOptions;
        roomOptions = new ExitGames.Client.Photon.LoadBalancing.RoomOptions();
        // The room name is fnr() plus a fixed suffix. Success is logged only when the operation
        // was queued, and a false result stays silent.
        if (base.OpJoinOrCreateRoom(fnr() + StringDecoder.GetString(-1602874857), 0, roomOptions))
        {
            Utility.Console.Log(StringDecoder.GetString(-1602874875));
        }
    }
}
