using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Base of the Photon service requests: Execute connects, sends the operation built by
/// CreateOperationRequest and answers with what ParseResponse read from a successful reply. A
/// connection failure is retried as many times as given; then it, like a reply with a failing
/// return code, reaches the answer's failed callback with the error title and body.
/// </summary>
internal abstract class PhotonCommandRequest<T> : IServiceRequest
{
    protected IServiceAnswer answerHandler;

    private readonly string _errorTitle;
    private readonly string _errorBody;
    private int _retries;

    protected PhotonCommandRequest(string errorTitle, string errorBody, int retries)
    {
        _errorTitle = errorTitle;
        _errorBody = errorBody;
        _retries = retries;
    }

    protected abstract byte GetOperationCode();

    protected abstract OperationRequest CreateOperationRequest();

    /// <summary>
    /// A request whose answer carries no payload answers with the default value.
    /// </summary>
    protected virtual T ParseResponse(OperationResponse response)
    {
        return default(T);
    }

    /// <summary>
    /// Goes through the lobby connection; requests to another server override this.
    /// </summary>
    public virtual void Execute()
    {
        NetworkConnector.GetInstance().Connect(OnConnected, OnConnectionFailed);
    }

    protected void OnConnected(ConnectedPeer peer)
    {
        peer.SendRequest(CreateOperationRequest(), OnResponse, OnConnectionFailed);
    }

    protected void OnConnectionFailed(Exception exception)
    {
        if (_retries > 0)
        {
            _retries--;
            Execute();
            return;
        }
        Fail(exception);
    }

    protected virtual void HandleErrorResponse(OperationResponse response)
    {
        Fail(new Exception(response.DebugMessage));
    }

    private void OnResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            HandleErrorResponse(response);
            return;
        }
        T result = ParseResponse(response);
        IServiceAnswer<T> answer = answerHandler as IServiceAnswer<T>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(result);
        }
    }

    private void Fail(Exception exception)
    {
        if (answerHandler != null && answerHandler.failed != null)
        {
            ServiceBehaviour behaviour = new ServiceBehaviour(_errorTitle, _errorBody);
            behaviour.exceptionThrown = exception;
            answerHandler.failed(behaviour);
        }
    }
}
