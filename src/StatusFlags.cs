using UnityEngine;

/// <summary>
/// A plain value holder for a ready flag, a level and a lock flag.
/// </summary>
internal struct StatusFlags
{
	public StatusFlags(bool isReady, int level, bool isLocked)
	{
		IsReady = isReady;
		Level = level;
		IsLocked = isLocked;
	}

	public bool IsReady;
	public int Level;
	public bool IsLocked;
}
