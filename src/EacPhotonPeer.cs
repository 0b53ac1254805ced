/*
 * Configures a TCP client peer with fixed connection settings and adds an anti-cheat token to its
 * authentication data. OnEvent takes a session token from event code 2, parameter key 3, and
 * passes every other event to the base class. GetEacAuthData joins the base data, that token and a
 * Base64 user token, so if the token event has not arrived yet, an empty session token is sent.
 * OnOperationResponse throws on return code 10 and handles codes 11 and 12 before passing the
 * response to the base handler.
 */
using System;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;

internal sealed class EacPhotonPeer : ClientPeerBase
{
	/// <summary>
	/// Starts empty, is replaced only in OnEvent and is read by GetEacAuthData.
	/// </summary>
	private string sessionToken = string.Empty;

	/// <summary>
	/// The peer always uses TCP, and _ip goes unchanged to the base constructor.
	/// </summary>
	public EacPhotonPeer(string _ip)
		: base(_ip, ConnectionProtocol.Tcp)
	{
	}

	[SpecialName]
	protected override string GetAppName()
	{
		return StringDecoder.GetString(-1602798047);
	}

	[SpecialName]
	protected override string GetServerAddress()
	{
		return StringDecoder.GetString(-1602755605);
	}

	[SpecialName]
	protected override string GetLobbyName()
	{
		return StringDecoder.GetString(-1602753526);
	}

	[SpecialName]
	protected override string GetVersion()
	{
		return StringDecoder.GetString(-1602801619);
	}

	[SpecialName]
	protected override int GetMaxRetries()
	{
		return 50;
	}

	[SpecialName]
	protected override int GetMaxQueueSize()
	{
		return 200;
	}

	[SpecialName]
	protected override int GetTimeoutMs()
	{
		return 30000;
	}

	[SpecialName]
	protected override int SendQueueSize()
	{
		return 200;
	}

	[SpecialName]
	protected override int GetRetryCount()
	{
		return 5;
	}

	[SpecialName]
	protected override int GetConnectAttempts()
	{
		return 5;
	}

	[SpecialName]
	protected override int GetUpdateIntervalMs()
	{
		return 500;
	}

	[SpecialName]
	protected override byte GetChannelId()
	{
		return 0;
	}

	[SpecialName]
	protected override bool IsEncryptionEnabled()
	{
		return true;
	}

	/// <summary>
	/// OnEvent matches on this code and then reads the value stored under the key from
	/// GetTokenParameterKey.
	/// </summary>
	private byte GetTokenEventCode()
	{
		return 2;
	}

	private byte GetTokenParameterKey()
	{
		return 3;
	}

	[SpecialName]
	protected override byte GetPriority()
	{
		return 50;
	}

	[SpecialName]
	protected override int GetDisconnectTimeoutMs()
	{
		return 10000;
	}

	public override void OnEvent(EventData _eventData)
	{
		if (_eventData.Code == GetTokenEventCode())
		{
			// A non-string value under the key makes the cast throw. The token event is not
			// forwarded to the base handler.
			sessionToken = (string)_eventData.Parameters[GetTokenParameterKey()];
		}
		else
		{
			base.OnEvent(_eventData);
		}
	}

	public override void OnOperationResponse(OperationResponse _operationResponse)
	{
		// Code 10 throws before the base handler runs, so that response never reaches it.
		if (_operationResponse.ReturnCode == 10)
		{
			throw new Exception(StringDecoder.GetString(-1602753502));
		}
		// Codes 11 and 12 clear IsConnectionStarted, set fnf and report an exception through fob, then still reach
		// the base handler.
		if (_operationResponse.ReturnCode == 11)
		{
			IsConnectionStarted = false;
			fnf = true;
			fob(new LocalizedException(StringTableBase<StringTable>.Instance.GetString(StringDecoder.GetString(-1602753395))));
		}
		else if (_operationResponse.ReturnCode == 12)
		{
			IsConnectionStarted = false;
			fnf = true;
			fob(new ValidateEACException(_operationResponse.DebugMessage));
		}
		base.OnOperationResponse(_operationResponse);
	}

	protected override string GetEacAuthData()
	{
		// The user token bytes are Base64-encoded so they can be joined into the text.
		string text = Convert.ToBase64String(EasyAntiCheatClient.GetUserToken());
		// The same separator string goes between the parts, so the result reads base data,
		// separator, session token, separator, user token.
		return base.GetEacAuthData() + StringDecoder.GetString(-1602803437) + sessionToken + StringDecoder.GetString(-1602803437) + text;
	}

	protected override void OnPeerReady()
	{
		Utility.Console.Log(StringDecoder.GetString(-1602753376));
		// fof is called only after the log line.
		fof();
	}
}
