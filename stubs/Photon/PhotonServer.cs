// Stand-in for a Photon game server, in process: it accepts the peers that connect, answers each
// operation with the response registered for its code (none registered: a failing return code),
// pushes each event to the peers connected to the server it names (the lobby, the chat and the
// anti-cheat data server are separate servers) and records what it received. It holds no game
// data: the host and the tests register the answers.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public static class PhotonServer
    {
        /// <summary>The return code of an operation that has no registered answer.</summary>
        public const short NoAnswerReturnCode = -1;

        // Each connected peer with the address of the server it connected to.
        static readonly Dictionary<PhotonPeer, string> peers = new Dictionary<PhotonPeer, string>();
        static readonly Dictionary<byte, Func<OperationRequest, OperationResponse>> answers = new Dictionary<byte, Func<OperationRequest, OperationResponse>>();

        /// <summary>Operations received, in order.</summary>
        public static readonly List<OperationRequest> Received = new List<OperationRequest>();

        /// <summary>The custom data each connecting peer sent, in order.</summary>
        public static readonly List<object> ConnectData = new List<object>();

        /// <summary>When false, connecting peers are refused.</summary>
        public static bool AcceptsConnections = true;

        public static void Answer(byte operationCode, OperationResponse response)
        {
            answers[operationCode] = request => response;
        }

        /// <summary>Answers each operation of this code with what respond makes of it (a reply that echoes the request's id).</summary>
        public static void Answer(byte operationCode, Func<OperationRequest, OperationResponse> respond)
        {
            answers[operationCode] = respond;
        }

        /// <summary>Sends the event to the peers connected to the server at serverAddress.</summary>
        public static void Push(string serverAddress, EventData eventData)
        {
            foreach (KeyValuePair<PhotonPeer, string> connected in peers)
                if (connected.Value == serverAddress)
                    connected.Key.Deliver(() => connected.Key.Listener.OnEvent(eventData));
        }

        /// <summary>Drops every peer and forgets answers and records.</summary>
        public static void Reset()
        {
            foreach (PhotonPeer peer in peers.Keys) peer.Dropped();
            peers.Clear();
            answers.Clear();
            Received.Clear();
            ConnectData.Clear();
            AcceptsConnections = true;
        }

        internal static void Connect(PhotonPeer peer, string serverAddress, string applicationName, object customData)
        {
            ConnectData.Add(customData);
            if (AcceptsConnections) peers[peer] = serverAddress;
            peer.Accepted(AcceptsConnections);
        }

        internal static void Drop(PhotonPeer peer)
        {
            peers.Remove(peer);
        }

        internal static void Receive(PhotonPeer peer, OperationRequest request)
        {
            Received.Add(request);
            Func<OperationRequest, OperationResponse> respond;
            OperationResponse response = new OperationResponse { OperationCode = request.OperationCode };
            if (answers.TryGetValue(request.OperationCode, out respond))
            {
                OperationResponse registered = respond(request);
                response.ReturnCode = registered.ReturnCode;
                response.DebugMessage = registered.DebugMessage;
                response.Parameters = new Dictionary<byte, object>(registered.Parameters);
            }
            else
            {
                response.ReturnCode = NoAnswerReturnCode;
                response.DebugMessage = "No answer is registered for operation " + request.OperationCode;
            }
            peer.Deliver(() => peer.Listener.OnOperationResponse(response));
        }
    }
}
