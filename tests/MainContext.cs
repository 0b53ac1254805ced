using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts Main on an empty scene, as the host does, and runs its first frame.</summary>
internal static class MainContext
{
    // The addresses the lobby, chat and anti-cheat data peers connect to: the server a push names.
    public static readonly string LobbyServer = StringDecoder.GetString(-1602875107);
    public static readonly string ChatServer = StringDecoder.GetString(-1602801604);
    public static readonly string AntiCheatServer = StringDecoder.GetString(-1602755605);

    public static Main Start()
    {
        // The server peers live as long as the process, as in the game: each test starts them
        // from a closed connection, so nothing an earlier test left waiting goes out in this one.
        ExitGames.Client.Photon.PhotonPeer[] peers = { NetworkConnector.GetInstance().GetConnection(), DataProvider.GetInstance().GetDataSource(), ServerConnectionSingleton.GetInstance().GetConnection() };
        foreach (ExitGames.Client.Photon.PhotonPeer peer in peers)
        {
            peer.Disconnect();
            peer.Service();
        }
        FrameLoop.Reset();
        Main main = new GameObject("Main").AddComponent<Main>();
        FrameLoop.RunFrame();
        return main;
    }

    public static T Get<T>(this Main main)
    {
        return main.container.Build<T>();
    }
}
