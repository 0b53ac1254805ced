using System;
using Utility;

/// <summary>
/// Counts down by UTC wall-clock time, not by the deltaTime passed in, so long frames still
/// subtract the real elapsed time.
/// </summary>
internal sealed class CountdownTimer2 {
	private bool started;
	private bool finished;
	private double remainingSeconds;
	private int lastWholeSeconds;
	private System.DateTime lastUpdate;
	private System.Action onCompleted;
	private System.Action<int> onSeconds;

	public CountdownTimer2() {
		// MaxValue before any start. IsFinished also requires started, so an unstarted timer never
		// reports finished.
		this.remainingSeconds = double.MaxValue;
		this.onCompleted = delegate() { };
		this.onSeconds = delegate(int seconds) { };
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddCompletedListener(System.Action listener) {
		this.onCompleted += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveCompletedListener(System.Action listener) {
		this.onCompleted -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddSecondsListener(System.Action<int> listener) {
		this.onSeconds += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveSecondsListener(System.Action<int> listener) {
		this.onSeconds -= listener;
	}

	/// <summary>
	/// A zero or negative start fires completion at once. onCompleted fires on any change of
	/// finished, so restarting a finished timer with a positive value fires it again.
	/// </summary>
	public void StartTimer(double seconds) {
		this.remainingSeconds = seconds;
		this.lastUpdate = System.DateTime.UtcNow;
		this.started = true;
		bool isFinished = this.IsFinished();
		if (isFinished != this.finished) {
			this.finished = isFinished;
			this.onCompleted.Invoke();
		}
	}

	public bool IsFinished() {
		return this.remainingSeconds <= 0d && this.started;
	}

	public void UpdateTimer(float deltaTime) {
		if (this.started) {
			System.DateTime now = System.DateTime.UtcNow;
			float elapsed = System.Convert.ToSingle((now - this.lastUpdate).TotalSeconds);
			this.lastUpdate = now;
			// Time is subtracted only while positive, so the value can undershoot once (0.3 minus
			// 0.5 gives -0.2) but stops there.
			if (this.remainingSeconds > 0d) {
				this.remainingSeconds -= elapsed;
			}
			bool isFinished = this.IsFinished();
			if (isFinished != this.finished) {
				this.finished = isFinished;
				this.onCompleted.Invoke();
			}
			int wholeSeconds = this.GetRemainingWholeSeconds();
			// Fires when the ceiling changes, as 2.4 to 1.9 gives 3 then 2. Once it reaches 0,
			// which includes -0.2, it fires on every update.
			if (wholeSeconds != this.lastWholeSeconds || this.lastWholeSeconds == 0) {
				this.lastWholeSeconds = wholeSeconds;
				this.onSeconds.Invoke(this.lastWholeSeconds);
			}
		}
	}

	private int GetRemainingWholeSeconds() {
		return (int)System.Math.Ceiling(this.remainingSeconds);
	}
}
