/*
 * Holds the music and sound-effect volumes and two toggles in memory. It loads them from
 * PlayerPrefs once dependencies are injected and writes them back only when Save is called.
 * SetValues replaces all four values and then notifies every registered volume listener; listeners
 * get music, sfx and the first toggle, never the second. A shared no-op handler seeds the listener
 * chain so SetValues can invoke it without a null check.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class AudioSettings : IInjectionListener
{
    public AudioSettings()
    {
        // The no-op handler is created once and shared by all instances, so each instance starts
        // its listener chain from the same delegate.
        if (AudioSettings.emptyHandler == null)
        {
            AudioSettings.emptyHandler = AudioSettings.IgnoreVolumeChange;
        }
		this.volumeChanged = AudioSettings.emptyHandler;
    }

    void IInjectionListener.OnDependenciesInjected()
    {
        // Missing volume keys fall back to 0.5, and missing toggle keys leave the fields at false.
        // A stored toggle int counts as true only when it equals 1.
        this.musicVolume = PlayerPrefs.GetFloat(StringDecoder.GetString(-1602768503), 0.5f);
        this.sfxVolume = PlayerPrefs.GetFloat(StringDecoder.GetString(-1602768477), 0.5f);
        if (PlayerPrefs.HasKey(StringDecoder.GetString(-1602768419)))
        {
            this.firstToggle = (PlayerPrefs.GetInt(StringDecoder.GetString(-1602768419)) == 1);
        }
        if (PlayerPrefs.HasKey(StringDecoder.GetString(-1602768440)))
        {
            this.secondToggle = (PlayerPrefs.GetInt(StringDecoder.GetString(-1602768440)) == 1);
        }
    }

    /// <summary>
    /// Synchronized locks on this instance, so concurrent adds and removes do not overwrite each
    /// other's combined delegate.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddVolumeListener(Action<float, float, bool> value)
    {
        this.volumeChanged = (Action<float, float, bool>)Delegate.Combine(this.volumeChanged, value);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveVolumeListener(Action<float, float, bool> value)
    {
        this.volumeChanged = (Action<float, float, bool>)Delegate.Remove(this.volumeChanged, value);
    }

    public float GetMusicVolume()
    {
        return this.musicVolume;
    }

    public float GetSfxVolume()
    {
        return this.sfxVolume;
    }

    public bool GetFirstToggle()
    {
        return this.firstToggle;
    }

    public bool GetSecondToggle()
    {
        return this.secondToggle;
    }

    public void SetValues(float music, float sfx, bool first, bool second)
    {
        this.musicVolume = music;
        this.sfxVolume = sfx;
        this.firstToggle = first;
        this.secondToggle = second;
        // Nothing is persisted here; a caller must call Save to keep the new values across
        // sessions.
        this.volumeChanged(this.musicVolume, this.sfxVolume, this.firstToggle);
    }

    public void Save()
    {
        PlayerPrefs.SetFloat(StringDecoder.GetString(-1602768503), this.musicVolume);
        PlayerPrefs.SetFloat(StringDecoder.GetString(-1602768477), this.sfxVolume);
        PlayerPrefs.SetInt(StringDecoder.GetString(-1602768419), this.firstToggle ? 1 : 0);
        PlayerPrefs.SetInt(StringDecoder.GetString(-1602768440), this.secondToggle ? 1 : 0);
    }

    private static void IgnoreVolumeChange(float music, float sfx, bool first)
    {
    }

    private static Action<float, float, bool> emptyHandler;

	private float musicVolume;

    private float sfxVolume;

    private bool firstToggle;

    private bool secondToggle;

    private Action<float, float, bool> volumeChanged;
}
