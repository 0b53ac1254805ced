using Svelto.DataStructures;

/// <summary>
/// Binds a machine's weapon cubes (those with a weapon category) to its weapon manager; a weapon
/// on the cube's object learns its cube.
/// </summary>
internal sealed class CubeBinder
{
    public void BindWeapons(WeaponManager manager, FasterList<CubeEntity> cubes, CubeEventBus registry)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            if (cubes[i].GetCubeData().weaponCategory != WeaponCategory.None)
            {
                UnityEngine.GameObject view = registry.GetGameObject(cubes[i].GridPosition);
                manager.weapons.Add(view);
                BaseWeapon weapon = view.GetComponent<BaseWeapon>();
                if (weapon != null)
                    weapon.cube = cubes[i];
            }
        }
    }
}
