using Svelto.ServiceLayer;

/// <summary>
/// Fetches the auto-regeneration health settings once over Photon and caches them in GameState.
/// </summary>
internal sealed class AutoRegenHealthSettingsRequest : PhotonCommandRequest<AutoRegenHealthSettingsData>, Svelto.ServiceLayer.IAnswerOnComplete<AutoRegenHealthSettingsData>, IAutoRegenHealthRequest, IServiceRequest
{
    public AutoRegenHealthSettingsRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602757828), 0)
    {
    }

    /// <summary>
    /// When the settings are cached, the handler gets the shared cached instance, not a copy, and
    /// no request is sent.
    /// </summary>
    void IServiceRequest.Execute()
    {
        if (GameState.AutoRegenHealthSettings == null)
        {
            base.Execute();
        }
        else
        {
            IServiceAnswer<AutoRegenHealthSettingsData> serviceAnswer = this.answerHandler as IServiceAnswer<AutoRegenHealthSettingsData>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed.Invoke(GameState.AutoRegenHealthSettings);
            }
        }
    }

    IServiceRequest Svelto.ServiceLayer.IAnswerOnComplete<AutoRegenHealthSettingsData>.SetAnswer(IServiceAnswer<AutoRegenHealthSettingsData> A_0)
    {
        this.answerHandler = A_0;
        return this;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 35;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = this.GetOperationCode()
        };
    }

    /// <summary>
    /// Parameter 37 must be present and must hold a byte array, otherwise the lookup or the cast
    /// throws.
    /// </summary>
    protected override AutoRegenHealthSettingsData ParseResponse(ExitGames.Client.Photon.OperationResponse A_0)
    {
        // The parsed settings are stored in the cache before they are returned.
        AutoRegenHealthSettingsData autoRegenHealthSettingsData = new AutoRegenHealthSettingsData((byte[])A_0.Parameters[(byte)37]);
        GameState.AutoRegenHealthSettings = autoRegenHealthSettingsData;
        return autoRegenHealthSettingsData;
    }
}
