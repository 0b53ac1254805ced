/// <summary>
/// The answer of a server call, which carries no payload.
/// </summary>
internal sealed class ServerCallResult
{
}
