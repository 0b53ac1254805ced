// Stand-in for a PlayerIO room server, in process: it answers each message with the reply
// registered for its type, drops a connection that sends a type with no reply registered, pushes
// messages to joined connections and records what it received. The host and the tests register
// the replies.
using System.Collections.Generic;

namespace PlayerIOClient
{
    public static class PlayerIOServer
    {
        static readonly List<Connection> connections = new List<Connection>();
        static readonly Dictionary<string, Message> replies = new Dictionary<string, Message>();

        /// <summary>Messages received, in order.</summary>
        public static readonly List<Message> Received = new List<Message>();

        public static void Answer(string messageType, Message reply)
        {
            replies[messageType] = reply;
        }

        public static void Push(Message message)
        {
            foreach (Connection connection in connections.ToArray()) connection.Deliver(message);
        }

        /// <summary>Drops every connection and forgets replies and records.</summary>
        public static void Reset()
        {
            foreach (Connection connection in connections.ToArray()) connection.Dropped("Server reset");
            connections.Clear();
            replies.Clear();
            Received.Clear();
        }

        internal static void Join(Connection connection)
        {
            connections.Add(connection);
        }

        internal static void Leave(Connection connection)
        {
            connections.Remove(connection);
        }

        internal static void Receive(Connection connection, Message message)
        {
            Received.Add(message);
            Message reply;
            if (replies.TryGetValue(message.Type, out reply))
            {
                connection.Deliver(reply);
                return;
            }
            connections.Remove(connection);
            connection.Dropped("No reply is registered for " + message.Type);
        }
    }
}
