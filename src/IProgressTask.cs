/// <summary>
/// The cube weapon stats catalog request, as the request factory makes it; it runs as a task too.
/// </summary>
internal interface IProgressTask : Svelto.Tasks.IAbstractTask, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<CubeTypeID, CubeTypeStats>>, Svelto.ServiceLayer.IServiceRequest
{
}
