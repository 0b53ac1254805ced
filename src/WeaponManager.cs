using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons of one machine, on the machine's object: its weapon cubes' objects with the button
/// each fires on, whether it is the local player's machine, and the owner they fire for once the
/// machine's setup names it.
/// </summary>
internal sealed class WeaponManager : MonoBehaviour
{
    public readonly List<GameObject> weapons = new List<GameObject>();
    public readonly Dictionary<GameObject, int> buttons = new Dictionary<GameObject, int>();
    public bool isLocal;
    public int ownerId;

    public void __n933e27d29dd8bdafc840f0bd(int ownerId)
    {
        this.ownerId = ownerId;
    }
}
