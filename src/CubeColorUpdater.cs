using UnityEngine;

/// <summary>
/// The colour state of a cube's object; a cube of the wrong weapon kind shows the warning tint.
/// </summary>
internal sealed class CubeColorUpdater : MonoBehaviour
{
    public bool isWrongWeaponType;
}
