/// <summary>
/// Passes a current and total progress pair to every added handler. A static no-op is the starting
/// handler, so Broadcast never invokes null, and add and remove are synchronized on the instance.
/// </summary>
internal sealed class ProgressBroadcaster {
    private System.Action<float, float> handlers;
    private static System.Action<float, float> emptyHandler;
    public ProgressBroadcaster() {
        if (emptyHandler == null) {
            emptyHandler = new System.Action<float, float>(NoOp);
        }
        handlers = emptyHandler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddHandler(System.Action<float, float> handler) {
        handlers += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveHandler(System.Action<float, float> handler) {
        handlers -= handler;
    }
    public void Broadcast(float current, float total) {
        // Not synchronized; delegates are immutable, so this invokes whatever handler list was
        // stored when it was read.
        handlers.Invoke(current, total);
    }
    private static void NoOp(float current, float total) {
    }
}
