/*
 * Serializable per-launcher settings: six muzzle slots by default, center and edge damage over a
 * radius, a mana pool spent per rocket and regained per second, lock timings and turn limits.
 */
using UnityEngine;
using System;

namespace Simulation
{
	[System.Serializable]
	public class RocketLauncherConfig
	{
		public Transform[]		muzzels = new Transform[6];
		public int				centerDamage = 15855;
		public int				edgeDamage = 5000;
		public float			damageRadius = 2;
		public float			maximumMana = 100;
		public float			manaCostPerRocket = 5;
		public float			manaGainPerSecond = 20;
		public float			lockTime = 2f;
		public float			fullLockReleaseTime = 1f;
		public float			changeLockTime = 1.5f;
		public	float			reloadStartAnimationDelay = 0.5f;
		public	float			maxRotationSpeed = 45f;
		public	float			maxRotationAccel = 45f;
	}
}
