using Svelto.DataStructures;

/// <summary>
/// Binds a machine's weapon cubes (those with a weapon category) to its weapon manager.
/// </summary>
internal sealed class CubeBinder
{
    public void BindWeapons(WeaponManager manager, FasterList<CubeEntity> cubes, CubeEventBus registry)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            if (cubes[i].GetCubeData().weaponCategory != WeaponCategory.None)
                manager.weapons.Add(registry.GetGameObject(cubes[i].GridPosition));
        }
    }
}
