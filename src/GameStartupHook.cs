using UnityEngine;
using Svelto.IoC;
using Svelto.Context;

/// <summary>
/// Has no behaviour of its own beyond the base class; the initialization hook is empty.
/// </summary>
internal sealed class GameStartupHook : PlayerStatusController
{
	public GameStartupHook()
	{
	}

	/// <summary>
	/// Event fires after framework has been initialized.
	/// </summary>
	public override void OnFrameworkInitialized()
	{
	}
}
