/// <summary>
/// What InviteServiceRequest is made with, in ServiceRelationRegistry.
/// </summary>
internal sealed class InviteDependency
{
}
