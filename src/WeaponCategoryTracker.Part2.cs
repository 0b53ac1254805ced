using Svelto.Context;

/// <summary>
/// The other half of WeaponCategoryTracker: the lookup tables and the cube events.
/// </summary>
internal sealed partial class WeaponCategoryTracker
{
    /// <summary>
    /// Reads every cube type's weapon category and basic flag, starts every category's count at
    /// zero, then follows the cubes created and destroyed on the machine.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        foreach (CubeTypeData typeData in CubeCatalog.GetAllCubeTypeData())
        {
            PersistentCubeData cubeData = typeData.cubeData;
            cubeTypesToCategory[cubeData.cubeType] = cubeData.weaponCategory;
            cubeTypesToIsBasic[cubeData.cubeType] = cubeData.isBasic;
            weaponCategoriesToQuantity[cubeData.weaponCategory] = 0u;
        }
        ViewFactory.AddCubeItemOnCreateEvent(OnWeaponCubeAdded);
        ViewFactory.AddCubeItemOnDestroyEvent(OnWeaponCubeRemoved);
    }
}
