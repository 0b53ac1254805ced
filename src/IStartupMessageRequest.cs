/// <summary>
/// Asks the server for its startup message.
/// </summary>
internal interface IStartupMessageRequest : Svelto.ServiceLayer.IAnswerOnComplete<StartupMessage>
{
}
