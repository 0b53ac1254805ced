/// <summary>
/// The quality levels request, as the request factory makes it.
/// </summary>
internal interface IQualityLevelsRequest : Svelto.ServiceLayer.IAnswerOnComplete<QualityLevelsData>, Svelto.ServiceLayer.IServiceRequest
{
}
