/// <summary>
/// The platoon-member-left listener.
/// </summary>
internal interface IPlatoonEventSource
{
}
