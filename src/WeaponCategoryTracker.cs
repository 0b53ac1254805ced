/*
 * Tracks which weapon category the placed hardware cubes belong to and marks cubes outside the
 * active category as wrong. The add and remove handlers look up each cube type's category and
 * basic flag, then keep a count per category and a set of placed non-basic weapon cubes. Adding a
 * cube of another category switches the active category to it. When a category's count reaches
 * zero, the active category becomes the one with the highest count. Each switch updates the
 * CubeColorUpdater flag on every tracked cube's view object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed partial class WeaponCategoryTracker : IWaitForFrameworkInitialization
{
	private WeaponCategory currentWeaponCategory;

	private CubeEventBus _viewFactory;

	private ICubeCatalog _cubeCatalog;

	/// <summary>
	/// This table and the basic-flag table must hold every hardware cube type handled here, because
	/// indexing them throws KeyNotFoundException otherwise.
	/// </summary>
	private Dictionary<CubeTypeID, WeaponCategory> cubeTypesToCategory = new Dictionary<CubeTypeID, WeaponCategory>();

	private Dictionary<CubeTypeID, bool> cubeTypesToIsBasic = new Dictionary<CubeTypeID, bool>();

	/// <summary>
	/// Must already hold a key for each category that is counted, since ++ on a missing key throws.
	/// </summary>
	private Dictionary<WeaponCategory, uint> weaponCategoriesToQuantity = new Dictionary<WeaponCategory, uint>();

	private HashSet<CubeEntity> placedWeaponCubes = new HashSet<CubeEntity>();

	[Inject]
	public CubeEventBus ViewFactory
	{
		private get
		{
			return _viewFactory;
		}
		set
		{
			_viewFactory = value;
		}
	}

	[Inject]
	public ICubeCatalog CubeCatalog
	{
		private get
		{
			return _cubeCatalog;
		}
		set
		{
			_cubeCatalog = value;
		}
	}

	public WeaponCategory GetActiveCategory()
	{
		return currentWeaponCategory;
	}

	/// <summary>
	/// Gives true when no nonzero category other than the active one has a positive count, and an
	/// empty table also gives true.
	/// </summary>
	public bool IsOnlyActiveCategory()
	{
		foreach (KeyValuePair<WeaponCategory, uint> item in weaponCategoriesToQuantity)
		{
			if (item.Key != 0 && item.Key != currentWeaponCategory && item.Value > 0)
			{
				return false;
			}
		}
		return true;
	}

	public ReadOnlyCollection<CubeEntity> GetWrongWeaponCubes()
	{
		List<CubeEntity> list = new List<CubeEntity>();
		foreach (CubeEntity placedWeaponCube in placedWeaponCubes)
		{
			CubeTypeID cubeType = placedWeaponCube.GetCubeData().cubeType;
			WeaponCategory weaponCategory = cubeTypesToCategory[cubeType];
			bool flag = cubeTypesToIsBasic[cubeType];
			// Basic cubes and category 0 are never reported as wrong.
			if (weaponCategory != 0 && !flag && weaponCategory != currentWeaponCategory)
			{
				list.Add(placedWeaponCube);
			}
		}
		return list.AsReadOnly();
	}

	private void OnWeaponCubeAdded(Byte3 p, CubeEventArgs placedCube)
	{
		OnWeaponCubeAdded(placedCube.GetPlacedCube());
	}

	private void OnWeaponCubeAdded(CubeEntity placedCube)
	{
		if (placedCube.GetCubeData().category != CubeCategory.Hardware)
		{
			return;
		}
		CubeTypeID cubeType = placedCube.GetCubeData().cubeType;
		WeaponCategory weaponCategory = cubeTypesToCategory[cubeType];
		bool flag = cubeTypesToIsBasic[cubeType];
		// Basic cubes are neither counted nor tracked.
		if (!flag)
		{
			weaponCategoriesToQuantity[weaponCategory]++;
			if (weaponCategory != 0)
			{
				placedWeaponCubes.Add(placedCube);
				// A cube of another category takes over at once. For example, with five cubes in
				// category A active, placing one B cube switches the active category to B and
				// flags the five A cubes.
				if (weaponCategory != currentWeaponCategory)
				{
					UpdateSortedWeaponType(weaponCategory);
				}
			}
		}
	}

	private void OnWeaponCubeRemoved(Byte3 p, CubeEventArgs placedCube)
	{
		if (placedCube.GetPlacedCube().GetCubeData().category != CubeCategory.Hardware)
		{
			return;
		}
		CubeTypeID cubeType = placedCube.GetPlacedCube().GetCubeData().cubeType;
		WeaponCategory weaponCategory = cubeTypesToCategory[cubeType];
		bool flag = cubeTypesToIsBasic[cubeType];
		if (!flag)
		{
			weaponCategoriesToQuantity[weaponCategory]--;
			if (weaponCategory != 0)
			{
				placedWeaponCubes.Remove(placedCube.GetPlacedCube());
			}
			// The count is unsigned, so this test passes only at exactly zero.
			if (weaponCategoriesToQuantity[weaponCategory] <= 0)
			{
				// The active category is reselected only when a category empties, so otherwise it
				// stays even if another category now has more cubes.
				RecalculateCategory();
			}
		}
	}

	private void UpdateSortedWeaponType(WeaponCategory cubeWeaponCategory)
	{
		currentWeaponCategory = cubeWeaponCategory;
		foreach (CubeEntity placedWeaponCube in placedWeaponCubes)
		{
			CubeTypeID cubeType = placedWeaponCube.GetCubeData().cubeType;
			WeaponCategory weaponCategory = cubeTypesToCategory[cubeType];
			bool flag = cubeTypesToIsBasic[cubeType];
			if (weaponCategory != 0 && !flag)
			{
				GameObject gameObject = ViewFactory.GetGameObject(placedWeaponCube.GridPosition);
				// Cubes without a view object are skipped and keep their previous flag.
				if (gameObject != null)
				{
					gameObject.GetComponent<CubeColorUpdater>().isWrongWeaponType = weaponCategory != currentWeaponCategory;
				}
			}
		}
	}

	private void RecalculateCategory()
	{
		// With no positive count in any nonzero category, the active category falls back to
		// NotAWeapon. Because the comparison is strict, a tie keeps whichever category is
		// enumerated first.
		WeaponCategory cubeWeaponCategory = WeaponCategory.NotAWeapon;
		uint num = 0u;
		foreach (KeyValuePair<WeaponCategory, uint> item in weaponCategoriesToQuantity)
		{
			if (item.Key != 0 && item.Value > num)
			{
				num = item.Value;
				cubeWeaponCategory = item.Key;
			}
		}
		UpdateSortedWeaponType(cubeWeaponCategory);
	}
}
