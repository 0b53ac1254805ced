/// <summary>
/// The constants dictionary request, as the request factory makes it.
/// </summary>
internal interface IFetchRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<string, string>>, Svelto.ServiceLayer.IServiceRequest
{
}
