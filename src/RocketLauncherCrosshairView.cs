/*
 * Updates the rocket launcher crosshair from its context on every view update. It sets the charge
 * bar fill and the visible lock indicator. It also shows a no-fire indicator in place of the
 * colourable crosshair while no missiles remain. The late update moves a screen-space target
 * sprite onto the projected aim position. SetMaxLocksState maps the lock count to the visible
 * indicators and to whether screen-space tracking runs.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class RocketLauncherCrosshairView : CrosshairViewBase
{

	UISprite _chargeBar;
	int _maxLocks;

	bool _showScreenSpaceCrosshair;
	List<GameObject> _locks;
	GameObject _colourableComponent;

	GameObject _noFireIndicator;
	GameObject _targetIndicator;
	GameObject _acquiringTargetIndicator;

	UISprite screenSpaceCrosshairSprite;
	UISprite acquiringScreenSpaceCrosshairSprite;

	internal RocketLauncherCrosshairView(GameObject screenLock, GameObject screenLockAcquiring, RocketLauncherCrosshairContextBase context, CrosshairWidget view, float scale) : base(screenLock, screenLockAcquiring, context, view, scale)
	{
		_colourableComponent = view.RocketLauncherCrosshair.Colourable;
		_chargeBar = view.RocketLauncherCrosshair.ChargeBar;
		_locks = view.RocketLauncherCrosshair.Locks;
		_noFireIndicator = view.RocketLauncherCrosshair.NoFire;
		_targetIndicator = view.RocketLauncherCrosshair.TargetIndicator;

		screenSpaceCrosshairSprite = _targetIndicator.GetComponent<UISprite>();

		_acquiringTargetIndicator = view.RocketLauncherCrosshair.AcquiringTargetIndicator;
		acquiringScreenSpaceCrosshairSprite = _acquiringTargetIndicator.GetComponent<UISprite>();

		// _maxLocks is still 0 here, so the view starts with only lock 0 shown and both target
		// indicators hidden. UpdateView switches to the context's count once it differs.
		SetMaxLocksState(_maxLocks);

	}

	internal override void UpdateView()
	{
		_chargeBar.fillAmount = _rocketLauncherContext.GetChargeRatio();

		if (_rocketLauncherContext.GetMaxLocks() != _maxLocks)
			SetMaxLocksState(_rocketLauncherContext.GetMaxLocks());

		// The activeSelf checks limit these toggles to the moments when the missile count changes
		// between zero and non-zero.
		if (_rocketLauncherContext.GetMissileCount() == 0 && !_noFireIndicator.activeSelf)
		{
			_colourableComponent.SetActive(false);
			_noFireIndicator.SetActive(true);
		}
		else if (_rocketLauncherContext.GetMissileCount() > 0 && _noFireIndicator.activeSelf)
		{
			_colourableComponent.SetActive(true);
			_noFireIndicator.SetActive(false);
		}
	}

	internal override void LateUpdateView()
	{
		if (_showScreenSpaceCrosshair)
		{
			var screenLockViewportPosition = Camera.main.WorldToScreenPoint(_rocketLauncherContext.GetAimPosition());

			// Turns screen pixels into an offset from the screen centre. Example: on a 1920 by
			// 1080 screen, the point (1200, 700) becomes (240, 160).
			screenLockViewportPosition = new Vector3(screenLockViewportPosition.x - Screen.width / 2,
							screenLockViewportPosition.y - Screen.height / 2,
							0.0f);

			// With three locks the target indicator is moved; with any other non-zero count the
			// acquiring indicator is moved.
			if (_maxLocks == 3)
				screenSpaceCrosshairSprite.transform.localPosition = screenLockViewportPosition;
			else
				acquiringScreenSpaceCrosshairSprite.transform.localPosition = screenLockViewportPosition;
		}
	}

	void SetMaxLocksState(int maxLocks)
	{
		_maxLocks = maxLocks;

		for (int i = 0; i < _locks.Count; i++)
		{
			// Only the lock object whose index equals the count stays active. Example: a count of
			// 2 shows only index 2.
			_locks[i].SetActive(i == maxLocks);
		}

		_showScreenSpaceCrosshair = (maxLocks != 0);

		// A count of 3 shows the target indicator, any other non-zero count shows the acquiring
		// indicator, and 0 hides both.
		_targetIndicator.SetActive(maxLocks != 0 && maxLocks == 3);
		_acquiringTargetIndicator.SetActive(maxLocks != 0 && maxLocks != 3);
	}
}
