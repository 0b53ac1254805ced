using ExitGames.Client.Photon;

/// <summary>
/// An error message the lobby server pushes: its listener gets the message text.
/// </summary>
internal sealed class ErrorMessageEvent : CallbackBase<string>
{
    // The lobby server's error event comes after its social events (SocialEventCode).
    private const int ErrorMessageCode = 6;

    public override int GetEventCode()
    {
        return ErrorMessageCode;
    }

    protected override void ProcessEvent(EventData eventData)
    {
        // Parameter key 1 carries the message.
        RaiseCallback((string)eventData.Parameters[1]);
    }
}
