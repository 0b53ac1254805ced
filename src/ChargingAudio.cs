using Fabric;
using UnityEngine;

/// <summary>
/// The sounds of the rail guns charging, each played on the rail's own object: the power-up while
/// a rail charges and its end, the loop while the trigger is held, and the charge rate, a
/// parameter of the power-up sound.
/// </summary>
internal sealed class ChargingAudio
{
    public string powerupEvent = "RailGunPowerup";
    public string powerupEndEvent = "RailGunPowerupEnd";
    public string holdLoopEvent = "RailGunHoldLoop";
    public string chargeRateParameter = "ChargeRate";

    public void StartPowerup(GameObject rail)
    {
        EventManager.Instance.PostEvent(powerupEvent, EventAction.PlaySound, null, rail);
    }

    public void StopPowerup(GameObject rail)
    {
        EventManager.Instance.PostEvent(powerupEvent, EventAction.StopSound, null, rail);
    }

    public void EndPowerup(GameObject rail)
    {
        EventManager.Instance.PostEvent(powerupEndEvent, EventAction.PlaySound, null, rail);
    }

    public void StartLoopingHold(GameObject rail)
    {
        EventManager.Instance.PostEvent(holdLoopEvent, EventAction.PlaySound, null, rail);
    }

    public void EndLoopingHold(GameObject rail)
    {
        EventManager.Instance.PostEvent(holdLoopEvent, EventAction.StopSound, null, rail);
    }

    public void SetChargeRate(float rate, GameObject rail)
    {
        EventManager.Instance.SetParameter(powerupEvent, chargeRateParameter, rate, rail);
    }
}
