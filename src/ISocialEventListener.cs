/// <summary>
/// The friend-invite-declined listener.
/// </summary>
internal interface ISocialEventListener
{
}
