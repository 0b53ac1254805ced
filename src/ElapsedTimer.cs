/// <summary>
/// Counts whole seconds since StartTicking and notifies tick listeners from a coroutine started on
/// the TaskRunner. Each pass of TickRoutine floors the time since its own start and calls the
/// listeners when that count changes, and on every pass while the stored count is zero.
/// StartTicking replaces any running task, and StopTicking, which also runs on framework
/// destruction, sends one final tick of 0. Listener add and remove are synchronized on the
/// instance.
/// </summary>
internal sealed class ElapsedTimer : Svelto.Context.IWaitForFrameworkDestruction {
    private int elapsedSeconds;
    private Svelto.Tasks.ITaskRoutine tickTask;
    private System.Action<int> tickListeners;
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
    /// <summary>
    /// One static no-op delegate is the starting value of every instance's list, so
    /// tickListeners.Invoke never runs on null even with no listeners added.
    /// </summary>
    private static System.Action<int> emptyListener;
    public ElapsedTimer() {
        if (emptyListener == null) {
            emptyListener = new System.Action<int>(NoOp);
        }
        tickListeners = emptyListener;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddTickListener(System.Action<int> listener) {
        tickListeners += listener;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveTickListener(System.Action<int> listener) {
        tickListeners -= listener;
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        StopTicking();
    }
    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory {
        private get {
            return requestFactory;
        }
        set {
            requestFactory = value;
        }
    }
    public void StartTicking() {
        // Restarting stops the old routine first, so only one TickRoutine drives the listeners;
        // the new one measures from its own start time.
        if (tickTask != null) {
            tickTask.Stop();
        }
        tickTask = TaskRunner.Instance.AllocateNewTask().Start(TickRoutine(), true);
    }
    public int GetElapsedSeconds() {
        return elapsedSeconds;
    }
    public void StopTicking() {
        if (tickTask != null) {
            tickTask.Stop();
            tickTask = null;
            // The reset tick of 0 is sent only when a task was actually running, so a second
            // StopTicking call sends nothing.
            tickListeners.Invoke(0);
        }
    }
    private System.Collections.IEnumerator TickRoutine() {
        System.DateTime startTime = System.DateTime.UtcNow;
        while (true) {
            float elapsed = (float)(System.DateTime.UtcNow - startTime).TotalSeconds;
            int wholeSeconds = UnityEngine.Mathf.FloorToInt(elapsed);
            // Example: 2.7 s after start FloorToInt gives 2; if the stored value is 1, listeners
            // receive 2 and it is stored. While the stored value is 0 the listeners are called on
            // every pass, not only on a change.
            if (wholeSeconds != elapsedSeconds || elapsedSeconds == 0) {
                tickListeners.Invoke(wholeSeconds);
                elapsedSeconds = wholeSeconds;
            }
            yield return null;
        }
    }
    private static void NoOp(int seconds) {
    }
}
