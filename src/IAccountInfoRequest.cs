/// <summary>
/// The account display options request, as the request factory makes it.
/// </summary>
internal interface IAccountInfoRequest : Svelto.ServiceLayer.IAnswerOnComplete<DisplayOptions>, Svelto.ServiceLayer.IServiceRequest
{
}
