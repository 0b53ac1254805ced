using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Services a Photon peer every frame, so what came in reaches its listener on the main thread.
/// </summary>
internal sealed class PeerServiceBehaviour : MonoBehaviour
{
    private PhotonPeer _peer;

    public void SetPeer(PhotonPeer peer)
    {
        _peer = peer;
    }

    void Update()
    {
        _peer.Service();
    }
}
