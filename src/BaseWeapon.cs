using UnityEngine;

/// <summary>
/// The component of a weapon cube: the weapon it fires with.
/// </summary>
internal class BaseWeapon : MonoBehaviour
{
    public ActionContext weapon;
}
