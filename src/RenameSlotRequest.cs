/// <summary>
/// The request that renames a garage slot, as the request factory makes it.
/// </summary>
internal interface RenameSlotRequest : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
