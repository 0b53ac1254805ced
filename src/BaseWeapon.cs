using UnityEngine;

/// <summary>
/// A weapon on a machine's cube: its firing figures, the cube it sits on, and the action that
/// does its work. A weapon type without its own action has none.
/// </summary>
public abstract class BaseWeapon : MonoBehaviour
{
    internal WeaponStats WeaponStats = new WeaponStats();
    internal CubeEntity cube;

    internal virtual ActionContext weapon
    {
        get { return null; }
    }
}
