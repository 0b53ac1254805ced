/// <summary>
/// The request that sends the platoon's admin key, as the request factory makes it.
/// </summary>
internal interface IItemKeyRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<PlatoonState>
{
}
