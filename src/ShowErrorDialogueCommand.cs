using System;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using System.Collections.Generic;
using Svelto;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.ES;
using Svelto.Tasks;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Security.Cryptography;
using LitJson;

using System.IO;
using Utility;
using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Shows a generic error dialogue for the code in ErrorContext, blocks keyboard shortcuts while it
/// is open, and reports the error remotely.
/// </summary>
internal sealed class ShowErrorDialogueCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
	private ErrorContext errorContext;
	private GenericErrorData errorData;
	private GenericErrorDialogueController dialogueController;
	private IGameObjectFactory dialogueFactory;
	private bool closed;
	private IScreenRouter shortcutController;
	private CommandBuilder commandBuilder;
	private CubeCounter uiController;
	private ServiceRequestFactory requestFactory;
	public ShowErrorDialogueCommand() {
		this.errorData = new GenericErrorData();
		this.errorData.okButtonText = StringTableBase<StringTable>.Instance.GetString(StringDecoder.GetString(-1602810691));
		// OK runs ConfirmCommand; the closed flag limits it to once per command.
		this.errorData.onOkClicked += delegate() { this.CloseDialogue(); };
	}
	[Inject]
	internal IScreenRouter ShortcutController {
		private get {
			return this.shortcutController;
		}
		set {
			this.shortcutController = value;
		}
	}
	[Inject]
	internal CommandBuilder Builder {
		private get {
			return this.commandBuilder;
		}
		set {
			this.commandBuilder = value;
		}
	}
	[Inject]
	internal CubeCounter UiController {
		private get {
			return this.uiController;
		}
		set {
			this.uiController = value;
		}
	}
	[Inject]
	public ServiceRequestFactory RequestFactory {
		private get {
			return this.requestFactory;
		}
		set {
			this.requestFactory = value;
		}
	}
	public Svelto.Command.ICommand Inject(object context) {
		// A context of another type leaves errorContext null, and Execute then throws on eoa.
		this.errorContext = context as ErrorContext;
		return this;
	}

	public void Execute() {
		ShowErrorDialogueCommand.DialogueCloser closer = new ShowErrorDialogueCommand.DialogueCloser();
		closer.owner = this;
		this.UiController.Reset();
		// Header and body keys are the error code's name plus a fixed suffix each, so every code
		// needs both entries in the string table.
		Utility.Console.Log(StringDecoder.GetString(-1602797008) + StringTableBase<StringTable>.Instance.GetString(this.errorContext.eoa.ToString() + ErrorTextKeys.vjd));
		this.errorData.header = StringTableBase<StringTable>.Instance.GetString(this.errorContext.eoa.ToString() + ErrorTextKeys.vjd);
		this.errorData.body = StringTableBase<StringTable>.Instance.GetString(this.errorContext.eoa.ToString() + ErrorTextKeys.vje);
		// WithDialogueFactory must be called before Execute, because this factory is not injected.
		closer.dialogue = this.dialogueFactory.Build(StringDecoder.GetString(-1602796963)).GetComponent<GenericErrorDialogue>();
		// Added after the constructor's handler, so OK first confirms and then closes and destroys
		// this dialogue.
		this.errorData.onOkClicked += closer.Close;
		// Keyboard input is blocked before the dialogue opens; DialogueCloser.Close restores it.
		this.ShortcutController.RequestShortCutChange(ShortCutMode.NoKeyboardInputAllowed);
		closer.dialogue.Open(this.errorData);
		// The report is sent after the dialogue is shown and is not waited on.
		this.ReportError();
	}

	public ShowErrorDialogueCommand WithDialogueFactory(IGameObjectFactory factory) {
		this.dialogueFactory = factory;
		return this;
	}

	private void ReportError() {
		ServiceTaskBase request = this.RequestFactory.Create<ServiceTaskBase>();
		request.SetAnswer(new ServiceAnswer<string>(this.OnReportAnswer)).Execute();
	}

	/// <summary>
	/// The answer text is not used. Each record key becomes a detail under the prefix plus a
	/// running index (0, 1, ...). Exceptions go to the remote log instead of being thrown.
	/// </summary>
	private void OnReportAnswer(string answer) {
		try {
			Dictionary<string, string> details = new Dictionary<string, string>();
			Dictionary<string, MachineRecord> records = ImpactContext.xpx();
			if (records != null) {
				int index = 0;
				foreach (string key in records.Keys) {
					details.Add(StringDecoder.GetString(-1602796981) + index++, key);
				}
			}
			RemoteLogger.LogErrorWithDefaultContext(StringDecoder.GetString(-1602797008) + this.errorContext.eoa.ToString(), null, null, details);
		}
		catch (Exception exception) {
			RemoteLogger.LogException(exception);
		}
	}

	private void CloseDialogue() {
		if (!this.closed) {
			this.Builder.Build<ConfirmCommand>().Inject(true).Execute();
			this.closed = true;
		}
	}

	/// <summary>
	/// Keeps the dialogue built by one Execute, so the OK handler closes that instance.
	/// </summary>
	private sealed class DialogueCloser {
		internal GenericErrorDialogue dialogue;
		internal ShowErrorDialogueCommand owner;
		public DialogueCloser() {
		}

		internal void Close() {
			this.dialogue.Close();
			this.owner.ShortcutController.CloseCurrentScreenAndSwitchTo(global::GuiScreens.None, GuiInputType.Toggle);
			UnityEngine.Object.Destroy(this.dialogue.gameObject);
		}
	}
}
