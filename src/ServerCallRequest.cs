using UnityEngine;

/// <summary>
/// Return code 125 is raised as a ServerCallException with the server's debug message. Other errors
/// fall back to the base handling.
/// </summary>
internal abstract class ServerCallRequest : PhotonCommandRequest<ServerCallResult>
{
	public ServerCallRequest(string serviceName, string methodName, int retries) : base(serviceName, methodName, retries)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 0;
	}

	public override void Execute()
	{
		// Execution waits for the data provider, which calls back on connect or on failure.
		DataProvider.GetInstance().FetchData(OnConnected, OnConnectionFailed);
	}

	protected override void HandleErrorResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		if (response.ReturnCode == 125)
		{
			throw new ServerCallException(response.DebugMessage);
		}

		base.HandleErrorResponse(response);
	}
}
