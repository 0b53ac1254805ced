using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Base of the chat server's service requests (the player's name list): they go through the chat
/// connection, and a failing return code reaches the answer as a ChatErrorBehaviour that carries it
/// as the reason.
/// </summary>
internal abstract class ChatServiceRequest<T> : PhotonCommandRequest<T>
{
    // Parameter keys: a player's name and a message as ChatPeer sends them, and the name list's.
    protected const byte PlayerNameKey = 2;
    protected const byte MessageKey = 8;
    protected const byte SucceededKey = 17;
    protected const byte NamesKey = 18;

    private readonly string _errorTitle;
    private readonly string _errorBody;

    protected ChatServiceRequest(string errorTitle, string errorBody) : base(errorTitle, errorBody, 0)
    {
        _errorTitle = errorTitle;
        _errorBody = errorBody;
    }

    public override void Execute()
    {
        ServerConnectionSingleton.GetInstance().Connect(OnConnected, OnConnectionFailed);
    }

    protected override void HandleErrorResponse(OperationResponse response)
    {
        if (answerHandler == null || answerHandler.failed == null)
        {
            return;
        }
        ChatErrorBehaviour error = new ChatErrorBehaviour(_errorTitle, _errorBody, response.ReturnCode);
        error.SetStateValue(response.ReturnCode);
        error.exceptionThrown = new System.Exception(response.DebugMessage);
        answerHandler.failed(error);
    }

    protected OperationRequest CreateRequest(Dictionary<byte, object> parameters)
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = parameters };
    }

    protected static IList<string> ReadNames(OperationResponse response)
    {
        return new List<string>((string[])response.Parameters[NamesKey]);
    }

    /// <summary>
    /// A change that was made answers with the new list, one turned down with the server's message.
    /// </summary>
    protected static NameListAnswer ReadAnswer(OperationResponse response)
    {
        if ((bool)response.Parameters[SucceededKey])
        {
            return new NameListAnswer(true, ReadNames(response), null);
        }
        return new NameListAnswer(false, null, (string)response.Parameters[MessageKey]);
    }
}
