/// <summary>
/// The platoon load request, as the request factory makes it.
/// </summary>
internal interface azq : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<bvd>
{
}
