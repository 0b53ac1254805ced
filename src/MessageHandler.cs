/// <summary>
/// Base for handlers that report a type code and pass each dispatched object to the subclass's
/// abstract handler.
/// </summary>
abstract class MessageHandler : IEventListenerBase, ICallbackTarget
{
    protected MessageHandler()
    {
    }

    public abstract int GetTypeCode();

    protected abstract void __nad6d4872abbf5fbb3945ad31(object param);

    public void Dispatch(object data)
    {
        __nad6d4872abbf5fbb3945ad31(data);
    }
}
