/// <summary>
/// Lobby peer over TCP. The values below feed the base peer's settings.
/// </summary>
internal sealed class PhotonLobbyClient : ClientPeerBase
{
    public PhotonLobbyClient(string address) : base(address, ExitGames.Client.Photon.ConnectionProtocol.Tcp)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GameServerName()
    {
        return StringDecoder.GetString(-1602797944);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string VoiceServerName()
    {
        return StringDecoder.GetString(-1602875107);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string LobbyName()
    {
        return StringDecoder.GetString(-1602875075);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string MasterServerName()
    {
        return StringDecoder.GetString(-1602801619);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int ReconnectAttempts()
    {
        // The base peer gets 50 reconnect attempts, a queue limit of 200 and a disconnect timeout
        // of 30000 ms, which is 30 s.
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int OutgoingQueueLimit()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int DisconnectTimeout()
    {
        return 30000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int __n92710da5a4d1e52dafd94950()
    {
        return 200;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int ChannelCount()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int RetryCount()
    {
        return 5;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int PingIntervalMs()
    {
        // Pings go every 500 ms and keep-alive every 10000 ms, which is 10 s.
        return 500;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte EncryptionMode()
    {
        // Encryption is off, and mode 0 and IsEncrypted false must agree.
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool IsEncrypted()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte SendBufferSize()
    {
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int KeepAliveMs()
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
