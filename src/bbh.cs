/// <summary>
/// The request that takes the player out of the current platoon, as the request factory makes it.
/// </summary>
internal interface bbh : Svelto.ServiceLayer.IAnswerOnComplete<PlatoonState>, Svelto.ServiceLayer.IServiceRequest
{
}
