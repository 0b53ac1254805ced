using System;
using System.Collections;
using PlayerIOClient;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Base of the PlayerIO requests and tasks: Execute sends the request message over the session's
/// PlayerIO connection, opening it on first use, and hands the reply of the same type to
/// ProcessResponse; the answer it leaves in responseCallback runs right after. If the connection
/// drops first, or no reply comes within the timeout (milliseconds, none when 0), the answer's
/// failed callback gets the request's error title and body.
/// </summary>
internal abstract class AAsyncAbstractPlayerIOTask : IServiceRequest
{
    // The session's room; the room server takes any game, user and room id.
    private const string GameId = "game";
    private const string RoomId = "lobby";

    /// <summary>
    /// The session's PlayerIO connection, opened by the first request.
    /// </summary>
    internal static PlayerIoConnection Connection { get; set; }

    protected IServiceAnswer answerHandler;

    /// <summary>
    /// Set by ProcessResponse; delivers the parsed answer once the reply has been read.
    /// </summary>
    protected Action responseCallback;

    private readonly string _name;
    private readonly string _errorMessage;
    private readonly int _timeout;
    private string _awaitedType;
    private PlayerIoConnection _connection;

    protected AAsyncAbstractPlayerIOTask(string name, string errorMessage) : this(name, errorMessage, 0)
    {
    }

    protected AAsyncAbstractPlayerIOTask(string name, string errorMessage, int timeout)
    {
        _name = name;
        _errorMessage = errorMessage;
        _timeout = timeout;
    }

    protected AAsyncAbstractPlayerIOTask()
    {
    }

    protected abstract Message CreateRequestMessage();

    protected abstract void ProcessResponse(Message message);

    public virtual void Execute()
    {
        if (Connection == null || !Connection.IsConnected())
        {
            Client client = PlayerIO.Connect(GameId, Environment.UserName);
            Connection = new PlayerIoConnection(client.CreateJoinRoom(RoomId), client);
        }
        _connection = Connection;
        Message request = CreateRequestMessage();
        _awaitedType = request.Type;
        _connection.AddMessageHandler(OnMessage);
        _connection.AddDisconnectHandler(OnDisconnect);
        _connection.Send(request);
        if (_awaitedType != null && _timeout > 0)
        {
            TaskRunner.Instance.Run(WaitForReply(Time.time + _timeout / 1000f), true);
        }
    }

    private void OnMessage(object sender, Message message)
    {
        if (_awaitedType == null || message.Type != _awaitedType)
            return;
        StopWaiting();
        ProcessResponse(message);
        if (responseCallback != null)
        {
            responseCallback();
        }
    }

    private void OnDisconnect(object sender, string reason)
    {
        if (_awaitedType == null)
            return;
        StopWaiting();
        Fail(new Exception(reason));
    }

    private IEnumerator WaitForReply(float deadline)
    {
        while (_awaitedType != null && Time.time < deadline)
            yield return null;
        if (_awaitedType != null)
        {
            StopWaiting();
            Fail(new TimeoutException("No reply to " + _name + " within " + _timeout + " ms"));
        }
    }

    private void StopWaiting()
    {
        _awaitedType = null;
        _connection.RemoveMessageHandler(OnMessage);
        _connection.RemoveDisconnectHandler(OnDisconnect);
    }

    private void Fail(Exception exception)
    {
        if (answerHandler != null && answerHandler.failed != null)
        {
            ServiceBehaviour behaviour = new ServiceBehaviour(_name, _errorMessage);
            behaviour.exceptionThrown = exception;
            answerHandler.failed(behaviour);
        }
    }
}
