/*
 * Drives a weapon's spread from two factors between 0 and 1, one for repeated fire and one for
 * movement and turning. BindWeapon pulls the weapon context and its accuracy settings from the
 * tracker's BaseWeapon component, and it must run before the other methods. Each UpdateAccuracy
 * advances both factors by frame time and writes the resulting spread to the weapon.
 */
using UnityEngine;

internal sealed class WeaponAccuracyCalculator
{
	/// <summary>
	/// Static, so both timings are shared by every instance.
	/// </summary>
	public static float RecoveryDelay;
	public static float RepeatFireWindow;

	private WeaponAccuracyTracker _tracker;
	private float _repeatFireFactor;
	private float _movementFactor;
	private bool _isFiring;
	private float _fireStartTime;
	private ActionContext _weapon;
	private WeaponAccuracy _accuracy;

	public WeaponAccuracyCalculator(WeaponAccuracyTracker tracker)
	{
		_tracker = tracker;
	}

	public bool IsWeaponReady()
	{
		return _weapon.IsReady();
	}

	public CubeEntity GetWeaponHandle()
	{
		return _weapon.GetCube();
	}

	public float GetCurrentInaccuracy()
	{
		float total = _accuracy.MovementInAccuracyDegrees + _accuracy.RepeatFireInAccuracyTotalDegrees;
		if (total <= 0f)
			return 0f;

		// Weights each factor by its source's share of the total degrees; for example, movement 2
		// and repeat fire 6 with factors 0 and 1 give 0.75. A zero total returns 0 before any
		// division.
		float inaccuracy = 0f;
		inaccuracy += _repeatFireFactor * (_accuracy.RepeatFireInAccuracyTotalDegrees / total);
		inaccuracy += _movementFactor * (_accuracy.MovementInAccuracyDegrees / total);
		return inaccuracy;
	}

	public bool IsTrackerInactive()
	{
		return _tracker != null && !_tracker.gameObject.activeSelf;
	}

	public void BindWeapon()
	{
		_weapon = _tracker.GetComponent<BaseWeapon>().weapon;
		_accuracy = _weapon.weaponAccuracy;
	}

	public void UpdateAccuracy()
	{
		UpdateRepeatFire();
		UpdateMovement();
		// For example, base 1, movement 2 degrees at factor 0.5 and repeat fire 6 degrees at
		// factor 1 give 8 degrees.
		_weapon.SetInaccuracy(_accuracy.BaseInAccuracyDegrees + _movementFactor * _accuracy.MovementInAccuracyDegrees + _repeatFireFactor * _accuracy.RepeatFireInAccuracyTotalDegrees);
	}

	private void UpdateRepeatFire()
	{
		if (_weapon.fireInput == null)
			return;

		if (_weapon.fireInput.IsFiring() || Time.time - _weapon.GetLastFireTime() < RepeatFireWindow)
		{
			// Grows by deltaTime divided by the decay time, so continuous fire reaches the full
			// factor after that many seconds.
			if (_repeatFireFactor < 1f && _accuracy.RepeatFireInAccuracyDecayTime > 0f)
				_repeatFireFactor = Mathf.Clamp01(_repeatFireFactor + Time.deltaTime / _accuracy.RepeatFireInAccuracyDecayTime);
		}
		else if (Time.time - _fireStartTime > RecoveryDelay && _repeatFireFactor > 0f && _accuracy.RepeatFireInAccuracyRecoveryTime > 0f)
		{
			// Recovery waits RecoveryDelay, counted from when the current or last firing run
			// began, not from the last shot.
			_repeatFireFactor = Mathf.Clamp01(_repeatFireFactor - Time.deltaTime / _accuracy.RepeatFireInAccuracyRecoveryTime);
		}

		// Each shot adds its instant degrees as a share of the total; for example, 1.5 of 6 adds
		// 0.25.
		if (_weapon.fireInput.HasJustFired() && _accuracy.RepeatFireInAccuracyTotalDegrees > 0f)
			_repeatFireFactor = Mathf.Clamp01(_repeatFireFactor + _accuracy.FireInstantAccuracyDecayDegrees / _accuracy.RepeatFireInAccuracyTotalDegrees);

		if (_weapon.fireInput.IsFiring())
		{
			if (!_isFiring)
			{
				_fireStartTime = Time.time;
				_isFiring = true;
			}
		}
		else
		{
			_isFiring = false;
		}
	}

	private void UpdateMovement()
	{
		float sqrSpeed = _weapon.GetVelocity().sqrMagnitude;
		float step = 0f;
		bool decaying = false;

		if (sqrSpeed > _accuracy.MovementMaxThresholdSpeed * _accuracy.MovementMaxThresholdSpeed)
		{
			if (_accuracy.MovementInAccuracyDecayTime > 0f)
			{
				step = Mathf.Max(step, Time.deltaTime / _accuracy.MovementInAccuracyDecayTime);
				decaying = true;
			}
			else
			{
				step = 0f;
				decaying = false;
			}
		}
		else if (sqrSpeed > _accuracy.MovementMinThresholdSpeed * _accuracy.MovementMinThresholdSpeed && _accuracy.MovementInAccuracyDecayTime > 0f)
		{
			float speed = _weapon.GetVelocity().magnitude;
			// Fraction of the way from minimum to maximum speed; for example, thresholds 2 and 6
			// at speed 4 give 0.5. The factor rises only while it is below this fraction, but one
			// step can carry it past.
			float target = (speed - _accuracy.MovementMinThresholdSpeed) / (_accuracy.MovementMaxThresholdSpeed - _accuracy.MovementMinThresholdSpeed);
			if (_movementFactor < target)
			{
				step = Mathf.Max(step, Time.deltaTime / _accuracy.MovementInAccuracyDecayTime);
				decaying = true;
			}
			else
			{
				step = 0f;
				decaying = false;
			}
		}

		if (_weapon.IsRotatingQuickly())
		{
			if (_accuracy.QuickRotationInAccuracyDecayTime > 0f)
			{
				step = Mathf.Max(step, Time.deltaTime / _accuracy.QuickRotationInAccuracyDecayTime);
				decaying = true;
			}
		}
		else if (_weapon.GetRotationSpeedSqr() > _accuracy.GunRotationThresholdSlow * _accuracy.GunRotationThresholdSlow && _accuracy.SlowRotationInAccuracyDecayTime > 0f)
		{
			step = Mathf.Max(step, Time.deltaTime / _accuracy.SlowRotationInAccuracyDecayTime);
			decaying = true;
		}

		// Any rising source applies the largest step found; otherwise the factor recovers, or
		// drops straight to 0 when no recovery time is set.
		if (decaying)
			_movementFactor = Mathf.Clamp01(_movementFactor + step);
		else if (_accuracy.MovementInAccuracyRecoveryTime > 0f)
			_movementFactor = Mathf.Clamp01(_movementFactor - Time.deltaTime / _accuracy.MovementInAccuracyRecoveryTime);
		else
			_movementFactor = 0f;
	}
}
