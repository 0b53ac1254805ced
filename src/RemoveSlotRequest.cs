/// <summary>
/// The request that removes a garage slot, as the request factory makes it.
/// </summary>
internal interface RemoveSlotRequest : Svelto.ServiceLayer.IServiceRequest
{
}
