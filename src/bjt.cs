/// <summary>
/// The cube database version request, as the request factory makes it; it runs as a task too.
/// </summary>
internal interface bjt : Svelto.Tasks.IAbstractTask, Svelto.ServiceLayer.IAnswerOnComplete<gd>, Svelto.ServiceLayer.IServiceRequest
{
}
