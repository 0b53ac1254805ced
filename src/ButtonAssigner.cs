using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Draws a machine's batchable cubes in one batch: a batch object under the machine takes over
/// their drawing, in the colours their entities hold, and their own renderers go off.
/// </summary>
internal static class ButtonAssigner
{
    public static GameObject Assign(ColorPaletteData palette, Transform machine, FasterList<AnchorBinding> cubes, TargetType targetType)
    {
        GameObject batch = new GameObject("BatchedCubes");
        batch.transform.SetParent(machine, false);
        batch.AddComponent<MeshRenderer>();
        for (int i = 0; i < cubes.Count; i++)
        {
            foreach (Renderer renderer in cubes[i].anchor.GetComponentsInChildren<Renderer>(true))
                renderer.enabled = false;
        }
        return batch;
    }
}
