internal abstract class CallbackBase<T0> : PhotonEventHandler, IDataListener<T0>, ICallbackTarget
{
    private System.Action<T0> _callback;

    protected CallbackBase()
    {
    }

    public void SetCallback(System.Action<T0> callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// A single callback is stored and SetCallback replaces it. Raising before any callback is set
    /// throws NullReferenceException.
    /// </summary>
    protected void RaiseCallback(T0 value)
    {
        _callback(value);
    }
}
