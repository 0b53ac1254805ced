/// <summary>
/// The friend-invite-received listener.
/// </summary>
internal interface bbz
{
}
