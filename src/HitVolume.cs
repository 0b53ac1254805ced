using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// A cube's place in its machine's structure: the neighbours it is joined to and the one it hangs
/// from. upr is set while the cube is out of the structure (destroyed or cut off); uqa counts the
/// steps from the cube back to the first cube of the machine.
/// </summary>
internal sealed class HitVolume
{
    public bool upr;
    private readonly FasterList<HitVolume> neighbours = new FasterList<HitVolume>();
    private HitVolume parent;

    public FasterList<HitVolume> uqj()
    {
        return neighbours;
    }

    /// <summary>
    /// Joins this volume to a neighbour; joining twice keeps one link.
    /// </summary>
    public void uqd(HitVolume neighbour)
    {
        if (!neighbours.Contains(neighbour))
        {
            neighbours.Add(neighbour);
        }
    }

    public void upz(HitVolume newParent)
    {
        parent = newParent;
    }

    /// <summary>
    /// A chain that loops back (a cube rejoined below its own descendants) ends where it loops.
    /// </summary>
    public int uqa()
    {
        HashSet<HitVolume> seen = new HashSet<HitVolume> { this };
        int steps = 0;
        for (HitVolume volume = parent; volume != null && seen.Add(volume); volume = volume.parent)
        {
            steps++;
        }
        return steps;
    }
}
