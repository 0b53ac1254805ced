/// <summary>
/// The friend-invite-cancelled listener.
/// </summary>
internal interface IEventSource
{
}
