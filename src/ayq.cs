/// <summary>
/// The request that loads the garage slots, as the request factory makes it; it is also a task
/// whose completion can be awaited.
/// </summary>
internal interface ayq : Svelto.Tasks.IAbstractTask, Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotsResponse>, Svelto.ServiceLayer.IServiceRequest
{
}
