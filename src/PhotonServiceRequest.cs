using System;
using ExitGames.Client.Photon;

/// <summary>
/// A Photon request whose reply handler reads the reply and leaves the answer in OnSuccess, which
/// runs right after, instead of returning a value for the base to answer with.
/// </summary>
internal abstract class PhotonServiceRequest : PhotonCommandRequest<ServerCallResult>
{
    protected Action OnSuccess;

    protected PhotonServiceRequest(string errorTitle, string errorBody, int retries) : base(errorTitle, errorBody, retries)
    {
    }

    protected abstract void ReadResponse(OperationResponse response);

    protected override ServerCallResult ParseResponse(OperationResponse response)
    {
        ReadResponse(response);
        if (OnSuccess != null)
        {
            OnSuccess();
        }
        return null;
    }
}
