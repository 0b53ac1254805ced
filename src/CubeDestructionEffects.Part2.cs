using UnityEngine;

internal sealed partial class CubeDestructionEffects
{
    /// <summary>
    /// One effect for a group of count destroyed cubes, at the group's first cube: the effect of
    /// the target's kind, with one particle for each cube of the group.
    /// </summary>
    void AddShrinkEffectUnit(CubeEntity groupStart, int count, Rigidbody rigidbody, TargetType ctype,
        int ActiveTeamBaseId, int damageTeamBaseId)
    {
        GameObject blockDebris = IGetDestroyGPUParticleUtil(ctype, ActiveTeamBaseId, damageTeamBaseId);
        blockDebris.SetActive(true);
        blockDebris.transform.position = AimCalculator.GetWorldPosition(rigidbody.transform, groupStart.GridPosition, ctype);
        blockDebris.GetComponent<ParticleSystem>().Emit(count);
    }
}
