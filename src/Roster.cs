using System.Collections.Generic;

/// <summary>
/// Members is never initialised here and stays null until someone assigns it.
/// </summary>
internal sealed class Roster
{
	public List<PlayerEntry> Members;
}
