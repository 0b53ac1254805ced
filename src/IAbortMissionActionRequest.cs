using Svelto.Command;

/// <summary>
/// Aborts the mission being played; it is handed whether the player asked for it.
/// </summary>
internal interface IAbortMissionActionRequest : IInjectableCommand<bool>
{
}
