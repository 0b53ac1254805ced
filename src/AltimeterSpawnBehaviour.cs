using UnityEngine;
using Svelto.Factories;
using Svelto.Ticker;

/// <summary>
/// Registers cube altimeters.
/// </summary>
internal sealed class AltimeterSpawnBehaviour : AltimeterManager
{
	/// <summary>
	/// Builds the HUD only when the rigidbody has at least one altimeter among its children.
	/// </summary>
	public AltimeterSpawnBehaviour()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int SpawnCount()
	{
		return 2;
	}

	internal void InitializeAltimeter(Rigidbody rigidbody, ITicker ticker, float interval, IGameObjectFactory factory, CleanupService cleanupService)
	{
		CubeAltimeter[] altimeters = rigidbody.GetComponentsInChildren<CubeAltimeter>();

		if (altimeters.Length == 0)
		{
			return;
		}

		RegisterAltimeters(rigidbody, interval, ticker);

		BuildHud(factory, cleanupService);
	}

	private void BuildHud(IGameObjectFactory factory, CleanupService cleanupService)
	{
		GameObject hudObject = factory.Build(StringDecoder.GetString(-1602811750));
		AltimeterHud hud = hudObject.GetComponent<AltimeterHud>();
		hud.SetAltimeterManager(this, cleanupService);
	}
}
