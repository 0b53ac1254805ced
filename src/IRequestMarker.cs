/// <summary>
/// The request that drops an open platoon invite, as the request factory makes it.
/// </summary>
internal interface IRequestMarker : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<StoredItemsResult>
{
}
