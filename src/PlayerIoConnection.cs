/*
 * Wraps a PlayerIO connection and its client behind a small facade. Connection state checks and
 * Disconnect guard against a null or already closed connection. Sending and handler registration
 * forward directly to the connection, and handlers are added through the AddOn methods and removed
 * by unsubscribing from the events.
 */
using PlayerIOClient;

internal sealed class PlayerIoConnection
{
    private Connection _connection;
    private Client _client;

    public PlayerIoConnection(Connection connection, Client client)
    {
        _connection = connection;
        SetClient(client);
    }

    public Client GetClient()
    {
        return _client;
    }

    private void SetClient(Client client)
    {
        _client = client;
    }

    public bool IsConnected()
    {
        // Reports false for a null connection instead of throwing.
        return _connection != null && _connection.Connected;
    }

    public void AddMessageHandler(MessageReceivedEventHandler handler)
    {
        _connection.AddOnMessage(handler);
    }

    public void AddDisconnectHandler(DisconnectEventHandler handler)
    {
        _connection.AddOnDisconnect(handler);
    }

    public void RemoveMessageHandler(MessageReceivedEventHandler handler)
    {
        _connection.OnMessage -= handler;
    }

    public void RemoveDisconnectHandler(DisconnectEventHandler handler)
    {
        _connection.OnDisconnect -= handler;
    }

    public void Send(string type, object[] parameters)
    {
        _connection.Send(type, parameters);
    }

    public void Send(Message message)
    {
        _connection.Send(message);
    }

    public void Disconnect()
    {
        // Disconnecting an absent or already disconnected connection does nothing.
        if (_connection != null && _connection.Connected)
            _connection.Disconnect();
    }
}
