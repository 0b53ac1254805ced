/// <summary>
/// A listener for one kind of server event.
/// </summary>
internal interface IEventListenerBase
{
}
