using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.ServiceLayer;
using Svelto.Ticker;

/// <summary>
/// Shows an indicator while any chair is close to the launcher, or inside the far radius and ahead
/// of it.
/// </summary>
internal sealed class ChairProximityEngine : IWaitForFrameworkInitialization, IEngine, ITickable
{
	public ChairProximityEngine(IGameObjectFactory factory)
	{
		gameObjectFactory = factory;
		isInitialized = false;

		chairs = new List<CubeChair>();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// The indicator exists only after framework initialization, so ticks before then must bail
		// out.
		indicator = gameObjectFactory.Build(StringDecoder.GetString(-1602771645));
		indicator.SetActive(false);
		isInitialized = true;
	}

	public Type[] AcceptedComponents()
	{
		return new Type[] { typeof(CubeChair), typeof(Mothership.CubeLauncher) };
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
		if (component is CubeChair)
		{
			chairs.Add(component as CubeChair);
		}

		if (component is Mothership.CubeLauncher)
		{
			cubeLauncher = component as Mothership.CubeLauncher;
		}
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
		if (component is CubeChair)
		{
			chairs.Remove(component as CubeChair);
		}

		if (component is Mothership.CubeLauncher)
		{
			cubeLauncher = null;
		}
	}

	public void Tick(float deltaTime)
	{
		if (!isInitialized)
		{
			return;
		}

		isNearChair = false;

		if (chairs.Count > 0 && cubeLauncher != null)
		{
			foreach (CubeChair chair in chairs)
			{
				Vector3 chairPosition = chair.transform.position;
				Vector3 launcherPosition = cubeLauncher.transform.position;
				Vector3 launcherForward = cubeLauncher.transform.forward;
				Vector3 offset = chairPosition - launcherPosition;

				// Distances are compared squared to avoid a square root. The near radius needs no
				// facing check.
				if (offset.sqrMagnitude < chair.nearDistanceCheck * chair.nearDistanceCheck)
				{
					isNearChair = true;
					break;
				}
				else if (offset.sqrMagnitude < chair.farDistanceCheck * chair.farDistanceCheck)
				{
					Vector3 direction = offset.normalized;

					// The chair must lie within the cone whose cosine is the chair's cosine
					// threshold about the launcher's forward axis.
					if (Vector3.Dot(direction, launcherForward) > chair.cosineAngleCheck)
					{
						isNearChair = true;
						break;
					}
				}
			}
		}

		if (isNearChair)
		{
			// With one launcher tracked, adding another replaces it and removing any launcher
			// clears it.
			indicator.SetActive(true);
		}
		else if (indicator.activeSelf)
		{
			indicator.SetActive(false);
		}
	}

	private List<CubeChair> chairs;
	private Mothership.CubeLauncher cubeLauncher;
	private bool isNearChair;
	private GameObject indicator;
	private IGameObjectFactory gameObjectFactory;
	private bool isInitialized;
}
