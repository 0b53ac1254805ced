// Stand-in for the peer of the Photon client library (ExitGames.Client.Photon): it connects to the
// in-process PhotonServer, sends operations, and hands the listener what came in (status changes,
// operation responses, events) when the game calls Service(), as the real peer does.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Udp,
        Tcp
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect,
        EncryptionEstablished
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected
    }

    public interface IPhotonPeerListener
    {
        void OnStatusChanged(StatusCode statusCode);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        readonly Queue<Action> incoming = new Queue<Action>();

        public PhotonPeer(ConnectionProtocol protocol)
        {
            UsedProtocol = protocol;
        }

        public IPhotonPeerListener Listener { get; set; }
        public ConnectionProtocol UsedProtocol { get; private set; }
        public PeerStateValue PeerState { get; private set; }
        public bool IsEncryptionAvailable { get; private set; }

        /// <summary>Starts connecting; the outcome comes as a status change on a later Service().</summary>
        public bool Connect(string serverAddress, string applicationName, object customData)
        {
            if (PeerState != PeerStateValue.Disconnected) return false;
            incoming.Clear();
            IsEncryptionAvailable = false;
            PeerState = PeerStateValue.Connecting;
            PhotonServer.Connect(this, serverAddress, applicationName, customData);
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected) return;
            PhotonServer.Drop(this);
            Dropped();
        }

        public bool EstablishEncryption()
        {
            if (PeerState != PeerStateValue.Connected) return false;
            Deliver(() =>
            {
                IsEncryptionAvailable = true;
                Listener.OnStatusChanged(StatusCode.EncryptionEstablished);
            });
            return true;
        }

        /// <summary>Sends an operation; false when not connected or when encryption is asked before it is set up.</summary>
        public bool OpCustom(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
        {
            if (PeerState != PeerStateValue.Connected || (encrypt && !IsEncryptionAvailable)) return false;
            PhotonServer.Receive(this, request);
            return true;
        }

        /// <summary>Hands on everything that came in; what a listener throws leaves the rest for the next call.</summary>
        public void Service()
        {
            while (incoming.Count > 0) incoming.Dequeue()();
        }

        internal void Accepted(bool accepted)
        {
            Deliver(() =>
            {
                if (PeerState != PeerStateValue.Connecting) return;
                PeerState = accepted ? PeerStateValue.Connected : PeerStateValue.Disconnected;
                Listener.OnStatusChanged(accepted ? StatusCode.Connect : StatusCode.ExceptionOnConnect);
            });
        }

        internal void Dropped()
        {
            PeerState = PeerStateValue.Disconnected;
            IsEncryptionAvailable = false;
            Deliver(() => Listener.OnStatusChanged(StatusCode.Disconnect));
        }

        internal void Deliver(Action message)
        {
            incoming.Enqueue(message);
        }
    }
}
