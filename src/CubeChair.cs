using UnityEngine;

/// <summary>
/// A chair: the cube launcher counts as near it within the near distance, or within the far
/// distance while the chair lies inside the cone (given by its cosine) ahead of the launcher.
/// </summary>
internal sealed class CubeChair : MonoBehaviour, Svelto.ES.Legacy.IComponent
{
    public float nearDistanceCheck;
    public float farDistanceCheck;
    public float cosineAngleCheck;
}
