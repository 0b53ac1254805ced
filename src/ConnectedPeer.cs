using System;
using ExitGames.Client.Photon;

/// <summary>
/// A connected peer as the callers of Connect get it: it sends a request and hands back the answer.
/// </summary>
internal interface ConnectedPeer
{
    void SendRequest(OperationRequest request, Action<OperationResponse> onResponse, Action<Exception> onError);
}
