// Stand-in for the load-balancing layer of the Photon client library
// (ExitGames.Client.Photon.LoadBalancing): the peer that joins or creates rooms.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public static class OperationCode
    {
        public const byte JoinGame = 226;
    }

    public static class ParameterCode
    {
        public const byte RoomName = 255;
    }

    public class RoomOptions
    {
    }

    public class LoadBalancingPeer : PhotonPeer
    {
        public LoadBalancingPeer(ConnectionProtocol protocol) : base(protocol)
        {
        }

        /// <summary>Asks to join the named room, creating it if needed; the answer comes as a JoinGame response.</summary>
        public virtual bool OpJoinOrCreateRoom(string roomName, int actorNumber, RoomOptions roomOptions)
        {
            OperationRequest request = new OperationRequest
            {
                OperationCode = OperationCode.JoinGame,
                Parameters = new Dictionary<byte, object> { { ParameterCode.RoomName, roomName } }
            };
            return OpCustom(request, true, 0, false);
        }
    }
}
