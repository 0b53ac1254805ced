using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.DataStructures;
using UnityEngine;

internal partial class WeaponController : bhp
{
	private FireState primaryFireState;

	private FireState secondaryFireState;

	private FasterList<NanoBeamController> beams = new FasterList<NanoBeamController>();

	private HashSet<NanoBeamController> activeBeams = new HashSet<NanoBeamController>();

	private float deltaTime;

	private float lastTime;

	private bool beamsDirty;

	private Action onDeactivated;

	private Action onActivated;

	private Action onUpdated;

	private IMachineControl machineControl;

	private float speedMultiplier;

	private int phaseIndex;

	private static Action defaultDeactivatedHandler;

	private static Action defaultUpdatedHandler;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddDeactivatedHandler(Action handler)
	{
		onDeactivated += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveDeactivatedHandler(Action handler)
	{
		onDeactivated -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddActivatedHandler(Action handler)
	{
		onActivated += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveActivatedHandler(Action handler)
	{
		onActivated -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddUpdatedHandler(Action handler)
	{
		onUpdated += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveUpdatedHandler(Action handler)
	{
		onUpdated -= handler;
	}

	public float GetCooldown()
	{
		return 0f;
	}

	public float GetRecoil()
	{
		return 0f;
	}

	public int GetTargetCount()
	{
		return beams.Count;
	}

	public int GetBurstCount()
	{
		return 0;
	}

	public float GetSpeedMultiplier()
	{
		return speedMultiplier;
	}

	public void SetSpeedMultiplier(float a)
	{
		speedMultiplier = a;
	}

	public bool IsReloading()
	{
		return false;
	}

	public bool IsAimable()
	{
		return true;
	}

	public bool IsEnabled()
	{
		return true;
	}

	public int GetPhaseIndex()
	{
		return phaseIndex;
	}

	public void SetPhaseIndex(int index)
	{
		phaseIndex = index;
	}

	public WeaponController()
	{
		primaryFireState = FireState.Idle;
		secondaryFireState = FireState.Idle;
		// The default handlers are cached statically, so every instance shares one delegate
		// instead of allocating its own.
		if (defaultDeactivatedHandler == null)
		{
			defaultDeactivatedHandler = new Action(OnDeactivatedDefault);
		}
		onDeactivated = defaultDeactivatedHandler;
		onActivated = OnActivatedDefault;
		if (defaultUpdatedHandler == null)
		{
			defaultUpdatedHandler = new Action(OnUpdatedDefault);
		}
		onUpdated = defaultUpdatedHandler;
	}

	public void SetMachineControl(IMachineControl a)
	{
		machineControl = a;
	}

	private IMachineControl GetMachineControl()
	{
		return machineControl;
	}

	/// <summary>
	/// onActivated fires only on the 0 to 1 transition, before the add, so the count it would see
	/// is still 0.
	/// </summary>
	public virtual void RegisterTarget(ActionContext context)
	{
		if (GetTargetCount() == 0)
		{
			onActivated();
		}
		beams.Add(context as NanoBeamController);
		beamsDirty = true;
	}

	public virtual void UnregisterTarget(ActionContext context)
	{
		beams.UnorderredRemove(context as NanoBeamController);
		beamsDirty = true;
		// onDeactivated fires only when the last beam is removed.
		if (GetTargetCount() == 0)
		{
			onDeactivated();
		}
	}

	public void OnPhaseChanged(int id)
	{
	}

	public virtual bool CanFire(ActionContext context)
	{
		return true;
	}

	public void OnActivate()
	{
	}

	/// <summary>
	/// Per-frame driver. Delta time is measured before the early return, so a frame with no machine
	/// control still advances lastTime and the next frame's delta stays one frame long.
	/// </summary>
	public void Simulate(GameObject owner)
	{
		UpdateDeltaTime();
		if (GetMachineControl() == null)
		{
			FindMachineControl(owner);
		}
		// The lookup can fail, for example when no component on the owner implements
		// IMachineControl. Firing then stays off until a later frame finds one.
		if (GetMachineControl() == null)
		{
			return;
		}
		// The active set is rebuilt only after a register or unregister, not on every frame.
		if (beamsDirty)
		{
			RefreshActiveBeams();
		}
		if (beams.Count > 0)
		{
			// When firing is blocked, a beam that was active gets one Stop so it can shut down
			// cleanly. Otherwise the state settles to Idle.
			if (!CanFire(null))
			{
				if (IsActive(primaryFireState))
				{
					primaryFireState = FireState.Stop;
				}
				else
				{
					primaryFireState = FireState.Idle;
				}
				if (IsActive(secondaryFireState))
				{
					secondaryFireState = FireState.Stop;
				}
				else
				{
					secondaryFireState = FireState.Idle;
				}
			}
			else
			{
				UpdateFireStates();
			}
			ApplyFireStates();
		}
	}

	public void OnDeactivate()
	{
	}

	private bool IsActive(FireState a)
	{
		return a == FireState.Start || a == FireState.Continue;
	}

	/// <summary>
	/// A four-state edge detector for each button: press moves to Start, held moves to Continue,
	/// release moves to Stop, otherwise Idle. Start lasts exactly one frame.
	/// </summary>
	private void UpdateFireStates()
	{
		if (IsPrimaryFirePressed() && !IsActive(primaryFireState))
		{
			primaryFireState = FireState.Start;
		}
		else if (IsPrimaryFirePressed() && IsActive(primaryFireState))
		{
			primaryFireState = FireState.Continue;
		}
		else if (!IsPrimaryFirePressed() && IsActive(primaryFireState))
		{
			primaryFireState = FireState.Stop;
		}
		else
		{
			primaryFireState = FireState.Idle;
		}
		if (IsSecondaryFirePressed() && !IsActive(secondaryFireState))
		{
			secondaryFireState = FireState.Start;
		}
		else if (IsSecondaryFirePressed() && IsActive(secondaryFireState))
		{
			secondaryFireState = FireState.Continue;
		}
		else if (!IsSecondaryFirePressed() && IsActive(secondaryFireState))
		{
			secondaryFireState = FireState.Stop;
		}
		else
		{
			secondaryFireState = FireState.Idle;
		}
	}

	/// <summary>
	/// Primary has priority. Secondary is applied, with group set, only while primary is Idle.
	/// </summary>
	private void ApplyFireStates()
	{
		if (primaryFireState == FireState.Idle)
		{
			if (secondaryFireState == FireState.Start)
			{
				ApplyToTargets(true, false, true);
			}
			else if (secondaryFireState == FireState.Continue)
			{
				ApplyToTargets(false, false, true);
			}
			else if (secondaryFireState == FireState.Stop)
			{
				ApplyToTargets(false, true, true);
			}
		}
		else if (primaryFireState == FireState.Start)
		{
			ApplyToTargets(true, false, false);
		}
		else if (primaryFireState == FireState.Continue)
		{
			ApplyToTargets(false, false, false);
		}
		else if (primaryFireState == FireState.Stop)
		{
			ApplyToTargets(false, true, false);
		}
	}

	private void RefreshActiveBeams()
	{
		activeBeams.Clear();
		// At most the first 6 registered beams are driven. Any beyond that stay registered but get
		// no updates.
		for (int i = 0; i < 6 && i < beams.Count; i++)
		{
			activeBeams.Add(beams[i]);
		}
		beamsDirty = false;
	}

	private void UpdateDeltaTime()
	{
		float num = ImpactContext.CurrentTime();
		deltaTime = num - lastTime;
		lastTime = num;
	}

	protected virtual void ApplyToTargets(bool starting, bool stopping, bool group)
	{
		HashSet<NanoBeamController>.Enumerator enumerator = activeBeams.GetEnumerator();
		while (enumerator.MoveNext())
		{
			NanoBeamController current = enumerator.Current;
			// A beam that is not yet firing during a Continue frame is started, so a beam
			// registered mid-hold joins in.
			if (!current.IsFiring() && !starting && !stopping)
			{
				current.UpdateBeam(true, stopping, group, deltaTime);
			}
			else
			{
				current.UpdateBeam(starting, stopping, group, deltaTime);
			}
		}
		onUpdated();
	}

	private bool IsPrimaryFirePressed()
	{
		return GetMachineControl().fire1 > 0f;
	}

	private bool IsSecondaryFirePressed()
	{
		return GetMachineControl().fire2 > 0f;
	}

	/// <summary>
	/// Takes the first MonoBehaviour on the owner that implements IMachineControl.
	/// </summary>
	private void FindMachineControl(GameObject a)
	{
		MonoBehaviour[] components = a.GetComponents<MonoBehaviour>();
		MonoBehaviour[] array = components;
		for (int i = 0; i < array.Length; i++)
		{
			MonoBehaviour monoBehaviour = array[i];
			if (monoBehaviour is IMachineControl)
			{
				SetMachineControl(monoBehaviour as IMachineControl);
				break;
			}
		}
	}

	private static void OnDeactivatedDefault()
	{
	}

	private static void OnActivatedDefault()
	{
	}

	private static void OnUpdatedDefault()
	{
	}
}
