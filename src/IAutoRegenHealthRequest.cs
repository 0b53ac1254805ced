/// <summary>
/// The auto-regeneration health settings request, as the request factory makes it.
/// </summary>
internal interface IAutoRegenHealthRequest : Svelto.ServiceLayer.IAnswerOnComplete<AutoRegenHealthSettingsData>, Svelto.ServiceLayer.IServiceRequest
{
}
