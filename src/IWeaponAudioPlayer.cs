using UnityEngine;

/// <summary>
/// Plays a weapon's sounds: a shot that could not fire, a shot, a shot landing and the charge
/// building up to the next shot.
/// </summary>
internal interface IWeaponAudioPlayer
{
    void PlayFailedFire(string audioEvent, GameObject emitter);
    void PlayFire(int playerId, int level, string audioEvent, GameObject emitter);
    void PlayImpact(string audioEvent, GameObject emitter);
    void PlayCharge(float progress, string chargeSound, string chargeFinishedSound);
}
