/// <summary>
/// The content a VersionTag carries.
/// </summary>
internal sealed class Payload
{
}
