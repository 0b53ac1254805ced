using System;
using System.Collections;
using PlayerIOClient;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Base of the PlayerIO tasks: Execute sends the request message over the session's PlayerIO
/// connection and hands the reply of the same type to AddResult. If the connection drops first, or
/// no reply comes within the timeout (milliseconds, none when 0), the answer's failed callback gets
/// the task's name and error message.
/// </summary>
internal abstract class AAsyncAbstractPlayerIOTask
{
    /// <summary>
    /// The session's PlayerIO connection, opened when the player signs in.
    /// </summary>
    internal static PlayerIoConnection Connection { get; set; }

    protected IServiceAnswer answerHandler;

    private readonly string _name;
    private readonly string _errorMessage;
    private readonly int _timeout;
    private string _awaitedType;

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

    protected abstract void AddResult(Message message);

    public void Execute()
    {
        Message request = CreateRequestMessage();
        _awaitedType = request.Type;
        Connection.AddMessageHandler(OnMessage);
        Connection.AddDisconnectHandler(OnDisconnect);
        Connection.Send(request);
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
        AddResult(message);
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
        Connection.RemoveMessageHandler(OnMessage);
        Connection.RemoveDisconnectHandler(OnDisconnect);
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
