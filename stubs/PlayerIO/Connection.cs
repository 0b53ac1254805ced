// Stand-in for the PlayerIOClient client (outside library): a signed-in client, and the connection
// to a room on the in-process PlayerIOServer with its message and disconnect handlers.
namespace PlayerIOClient
{
    public delegate void MessageReceivedEventHandler(object sender, Message e);

    public delegate void DisconnectEventHandler(object sender, string reason);

    public static class PlayerIO
    {
        /// <summary>
        /// Any game id and user id give a client here with no sign-in, unlike PlayerIO, which
        /// authenticates with its service.
        /// </summary>
        public static Client Connect(string gameId, string userId)
        {
            return new Client(gameId, userId);
        }
    }

    public sealed class Client
    {
        internal Client(string gameId, string userId)
        {
            GameId = gameId;
            ConnectUserId = userId;
        }

        public string GameId { get; private set; }
        public string ConnectUserId { get; private set; }

        public Connection CreateJoinRoom(string roomId)
        {
            Connection connection = new Connection(roomId);
            PlayerIOServer.Join(connection);
            return connection;
        }
    }

    public sealed class Connection
    {
        internal Connection(string roomId)
        {
            RoomId = roomId;
            Connected = true;
        }

        public string RoomId { get; private set; }
        public bool Connected { get; private set; }

        public event MessageReceivedEventHandler OnMessage;
        public event DisconnectEventHandler OnDisconnect;

        public void AddOnMessage(MessageReceivedEventHandler handler) { OnMessage += handler; }

        public void AddOnDisconnect(DisconnectEventHandler handler) { OnDisconnect += handler; }

        public void Send(string type, params object[] parameters)
        {
            Send(Message.Create(type, parameters));
        }

        public void Send(Message message)
        {
            if (Connected) PlayerIOServer.Receive(this, message);
        }

        public void Disconnect()
        {
            PlayerIOServer.Leave(this);
            Dropped("Disconnected by the client");
        }

        internal void Deliver(Message message)
        {
            if (Connected && OnMessage != null) OnMessage(this, message);
        }

        internal void Dropped(string reason)
        {
            if (!Connected) return;
            Connected = false;
            if (OnDisconnect != null) OnDisconnect(this, reason);
        }
    }
}
