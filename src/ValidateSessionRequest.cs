using System;
using PlayerIOClient;
using Svelto.Tasks;

/// <summary>
/// Player.IO request that sends the session credentials and the client build, and answers whether
/// the server accepted them.
/// </summary>
internal sealed class ValidateSessionRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest<SessionCredentials>, IRequestOptions, Svelto.ServiceLayer.IServiceRequest, IAbstractTask, ITask {
	private SessionCredentials credentials;
	private System.Action<bool> onComplete;
	private bool done;
	private float currentProgress;
	public ValidateSessionRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389)) {
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	private void AddCompleteListener(System.Action<bool> listener) {
		this.onComplete += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	private void RemoveCompleteListener(System.Action<bool> listener) {
		this.onComplete -= listener;
	}

	public bool isDone {
		get {
			return this.done;
		}
	}
	private void SetDone(bool value) {
		this.done = value;
	}

	public float progress {
		get {
			return this.currentProgress;
		}
	}
	private void SetProgress(float value) {
		this.currentProgress = value;
	}

	public IAbstractTask OnComplete(System.Action<bool> callback) {
		this.onComplete += callback;
		return this;
	}

	/// <summary>
	/// Copies both fields into a fresh instance, so reassigning the caller's fields later does not
	/// change what is sent.
	/// </summary>
	public void Inject(SessionCredentials source) {
		this.credentials = new SessionCredentials();
		this.credentials.upf = source.upf;
		this.credentials.upg = source.upg;
	}

	public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<bool> answer) {
		this.answerHandler = answer;
		return this;
	}

	protected override Message CreateRequestMessage() {
		// The server reads the fields in this order: upf, upg, then the build.
		Message message = Message.Create(StringDecoder.GetString(-1602750544), new object[0]);
		message.Add(this.credentials.upf);
		message.Add(this.credentials.upg);
		message.Add(GameAssets.SettingsGA.Build);
		return message;
	}

	/// <summary>
	/// Only the first boolean is read. The completion work is stored in responseCallback rather than run here.
	/// OnComplete callbacks get true even when isValid is false; true means finished, not valid.
	/// </summary>
	protected override void ProcessResponse(Message response) {
		uint index = 0u;
		bool isValid = response.GetBoolean(index++);
		this.responseCallback = delegate() {
			Svelto.ServiceLayer.IServiceAnswer<bool> answer = this.answerHandler as Svelto.ServiceLayer.IServiceAnswer<bool>;
			this.SetDone(true);
			this.SetProgress(1f);
			if (answer != null && answer.succeed != null) {
				answer.succeed(isValid);
			}
			if (this.onComplete != null) {
				this.onComplete(true);
			}
		}
		;
	}
}
