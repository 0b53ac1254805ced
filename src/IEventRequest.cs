/// <summary>
/// The kicked-from-platoon listener.
/// </summary>
internal interface IEventRequest
{
}
