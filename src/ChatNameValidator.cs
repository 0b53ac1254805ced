using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ChatNameValidator : IInjectionListener
{
	[Inject]
	internal IServiceRequestFactory RequestFactory { get; private set; }

	[Inject]
	internal CommandBinder CommandRegistry { get; private set; }

	[Inject]
	internal ServiceHub ServiceContext { get; private set; }

	[Inject]
	internal ChatChannel Notifications { get; private set; }

	/// <summary>
	/// Registers the add and remove chat commands, then loads the current name list once; until it
	/// arrives, names is empty.
	/// </summary>
	void IInjectionListener.OnDependenciesInjected()
	{
		this.CommandRegistry.adkc(StringDecoder.GetString(-1602786657), CommandBinder.cac.cad.Chat, StringDecoder.GetString(-1602786685), new Func<string, bool>(this.TryAddName));
		this.CommandRegistry.adkc(StringDecoder.GetString(-1602786629), CommandBinder.cac.cad.Chat, StringDecoder.GetString(-1602786643), new Func<string, bool>(this.TryRemoveName));
		((IServiceRequestFactory)this.ServiceContext).Create<NameListRequest>().SetAnswer(new ServiceAnswer<IList<string>>(new Action<IList<string>>(this.OnNamesLoaded), delegate(ServiceBehaviour error)
		{
			RemoteLogger.LogErrorWithDefaultContext(error.errorTitle, error.errorBody, null, null);
			Utility.Console.LogError(error.errorTitle + StringDecoder.GetString(-1602810258) + error.errorBody);
		})).Execute();
	}

	/// <summary>
	/// Comparison is exact and case-sensitive, unlike the own-name check in TryAddName.
	/// </summary>
	public bool IsNameTaken(string name)
	{
		return this.names.Contains(name);
	}

	private void OnNamesLoaded(IList<string> value)
	{
		this.names = value;
	}

	/// <summary>
	/// Returning false for missing input signals bad usage; every other path returns true even when
	/// the add is refused.
	/// </summary>
	private bool TryAddName(string optionParams)
	{
		if (string.IsNullOrEmpty(optionParams))
		{
			return false;
		}
		// Only the first space-separated word is used; text after it is dropped.
		string text = optionParams.Split(new char[]
		{
			' '
		})[0];
		// Comparison ignores case so a player cannot add their own name in another casing.
		if (text.ToLower() == SessionContext.GetInstance().GetDataCenter().ToLower())
		{
			this.CommandRegistry.adke(StringDecoder.GetString(-1602786621));
			return true;
		}
		if (this.names.Contains(text))
		{
			this.CommandRegistry.adke(StringDecoder.GetString(-1602786589));
			return true;
		}
		((IServiceRequestFactory)this.ServiceContext).Create<UserLookupRequest, string>(text).SetAnswer(new ServiceAnswer<NameListAnswer>(new Action<NameListAnswer>(delegate(NameListAnswer answer)
		{
			if (answer.sof)
			{
				this.names = answer.soh;
				this.Notifications.swf(StringDecoder.GetString(-1602786552));
			}
			else
			{
				this.CommandRegistry.adke(answer.sog);
			}
		}), new Action<ServiceBehaviour>(this.OnAddNameFailed))).Execute();
		return true;
	}

	private void OnAddNameFailed(ServiceBehaviour error)
	{
		// Assumes every failure here is a ChatErrorBehaviour; any other type makes chatError null
		// and GetReasonCode() throws.
		ChatErrorBehaviour chatError = error as ChatErrorBehaviour;
		if (chatError.GetReasonCode() == ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST)
		{
			this.Notifications.swf(StringDecoder.GetString(-1602786526));
		}
		else
		{
			ErrorWindow.ShowStandardErrorWindow(error);
		}
	}

	/// <summary>
	/// Checks the local list first, so nothing is sent for a name not already present.
	/// </summary>
	private bool TryRemoveName(string optionParams)
	{
		if (string.IsNullOrEmpty(optionParams))
		{
			return false;
		}
		string text = optionParams.Split(new char[]
		{
			' '
		})[0];
		if (!this.names.Contains(text))
		{
			this.CommandRegistry.adke(StringDecoder.GetString(-1602786491));
			return true;
		}
		((IServiceRequestFactory)this.ServiceContext).Create<NameRemovalRequest, string>(text).SetAnswer(new ServiceAnswer<NameListAnswer>(new Action<NameListAnswer>(this.OnRemoveNameAnswer), new Action<ServiceBehaviour>(ErrorWindow.ShowStandardErrorWindow))).Execute();
		return true;
	}

	/// <summary>
	/// As with adding, success replaces the list with the server's copy and failure shows the
	/// server's message.
	/// </summary>
	private void OnRemoveNameAnswer(NameListAnswer answer)
	{
		if (answer.sof)
		{
			this.names = answer.soh;
			this.Notifications.swf(StringDecoder.GetString(-1602786450));
		}
		else
		{
			this.CommandRegistry.adke(answer.sog);
		}
	}

	private IList<string> names = new List<string>();
}
