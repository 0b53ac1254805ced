/// <summary>
/// Base of the singletons that own one peer each.
/// </summary>
internal abstract class ConnectionManagerBase
{
    protected ClientPeerBase _peer;
}
