/// <summary>
/// Where a published chat message goes: the public channel joined, the mothership channel, or one
/// player.
/// </summary>
internal enum ChatSubChannel
{
    Public,
    Mothership,
    Private
}
