/// <summary>
/// The platoon-member-status listener.
/// </summary>
internal interface bqq
{
}
