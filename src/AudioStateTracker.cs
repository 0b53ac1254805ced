/*
 * Drives thruster sound events from polled playback state. Each UpdateAudio call compares the
 * source's current power fraction and face thrust with the values stored on the previous call,
 * then posts play, stop or parameter events to the Fabric event manager. hasFadeOut records that
 * the thrust sound has been started and not yet stopped.
 */
using Fabric;

internal sealed class AudioStateTracker
{
	private float lastPower;

	private IPlaybackSource thrusterAudio;

	private bool hasFadeOut;

	private string audioHash = FabricAudioHashes.SFX_Hardware_Thruster_Thrust;

	private string audioHashFadeOut = FabricAudioHashes.SFX_Hardware_Thruster_ThrustShutDown;

	/// <summary>
	/// Starts at 1 so that the first UpdateAudio call cannot treat the previous fraction as below
	/// full.
	/// </summary>
	private float lastThrusterEnergy = 1f;

	public AudioStateTracker(IPlaybackSource thrusterAudio)
	{
		this.thrusterAudio = thrusterAudio;
	}

	internal void UpdateAudio()
	{
		// Fires the shutdown sound on the call where the fraction returns to full, for example 0.7
		// on the previous call and 1 now.
		if (lastThrusterEnergy < 1f && thrusterAudio.GetPowerFraction() == 1f)
		{
			EventManager.Instance.PostEvent(audioHashFadeOut, EventAction.PlaySound);
		}
		if (hasFadeOut)
		{
			// Stops the playing sound when energy is gone, when the fraction has just returned to
			// full, or when it dropped since the last call, for example 0.6 then 0.4.
			if (thrusterAudio.GetEnergyLevel() == 0 || (lastThrusterEnergy < 1f && thrusterAudio.GetPowerFraction() == 1f) || thrusterAudio.GetPowerFraction() < lastThrusterEnergy)
			{
				EventManager.Instance.PostEvent(audioHash, EventAction.StopSound);
				hasFadeOut = false;
			}
			else if (thrusterAudio.GetEnergyLevel() > 0 && thrusterAudio.GetPowerFraction() < 1f)
			{
				EventManager.Instance.SetParameter(audioHash, FabricAudioHashes.THRUSTERS_ENERGY_RATIO, thrusterAudio.GetPowerFraction(), null);
			}
		}
		// Stored only after the checks above, because they need the previous call's fraction.
		lastThrusterEnergy = thrusterAudio.GetPowerFraction();
		// Starts the sound only on the call where face thrust goes from positive to zero while
		// energy remains.
		if (thrusterAudio.GetEnergyLevel() > 0 && !hasFadeOut && lastPower > 0f && thrusterAudio.GetFaceThrust() == 0f)
		{
			EventManager.Instance.PostEvent(audioHash, EventAction.PlaySound);
			hasFadeOut = true;
		}
		lastPower = thrusterAudio.GetFaceThrust();
	}
}
