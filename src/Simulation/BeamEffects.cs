using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A nano beam's look and sound: the beam, impact and muzzle flash prefabs (the _E ones for an
    /// enemy's beam) and the Fabric events of the laser, the disruptor and the hits.
    /// </summary>
    [System.Serializable]
    public class BeamEffects
    {
        public GameObject BeamPrefab;
        public GameObject BeamPrefab_E;
        public GameObject SuccessfulImpactPrefab;
        public GameObject SuccessfulImpactPrefab_E;
        public GameObject SuccessfulHealPrefab;
        public GameObject SuccessfulHealPrefab_E;
        public GameObject HitSelf;
        public GameObject ImpactDust;
        public GameObject MuzzleFlashPrefab;
        public GameObject MuzzleFlashPrefab_E;
        public GameObject MuzzleFlashAttackPrefab;
        public GameObject MuzzleFlashAttackPrefab_E;

        public string LaserStart;
        public string LaserLoop;
        public string LaserEnd;
        public string DisruptorStart;
        public string DisruptorLoop;
        public string DisruptorEnd;
        public string AudioHitGround;
        public string AudioHitFusionShield;
        public string AudioHitElectroPlateLoop;
    }
}
