/*
 * Holds one player's weapon view state. The constructor sets the slot index, two flags from
 * gameplay rules, and a raycast and a rigidbody looked up through the identity table. Bind later
 * fills the muzzle transform, renderer and particle system from a shot object. The private fields
 * change only through private setters, which are called from the constructor and Bind.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class PlayerWeaponView
{
	public RailGunWeapon Weapon;

	public Transform Muzzle;

	/// <summary>
	/// The list starts empty and nothing in this class fills it.
	/// </summary>
	public List<RailGunWeapon> weapons = new List<RailGunWeapon>();

	private int playerIndex;

	private bool ready;

	private bool firing;

	private MeshRenderer bodyRenderer;

	private ParticleSystem muzzleFlash;

	private Rigidbody body;

	private WeaponRaycast raycast;

	public PlayerWeaponView(int _playerSlotId, IRigidbodyProvider _nanoVolt, WeaponRaycastContainer _weaponRaycastContainer, GameplayRules _settingsManager, TargetLookupTable _identManager)
	{
		SetPlayerIndex(_playerSlotId);
		// The lookup reads the slot through GetPlayerIndex, so SetPlayerIndex must run first. The
		// value it returns selects both the raycast and the rigidbody.
		int weaponRaycast = _identManager.GetValue(TargetType.Player, GetPlayerIndex());
		// ready holds the IsLocalPlayer result and firing holds the IsAlly result, both as
		// returned.
		SetReady(_settingsManager.IsLocalPlayer(TargetType.Player, GetPlayerIndex()));
		SetFiring(_settingsManager.IsAlly(TargetType.Player, GetPlayerIndex()));
		SetRaycast(_weaponRaycastContainer.GetWeaponRaycast(weaponRaycast));
		SetBody(_nanoVolt.GetRigidbody(TargetType.Player, weaponRaycast));
	}

	public int GetPlayerIndex()
	{
		return playerIndex;
	}

	private void SetPlayerIndex(int value)
	{
		playerIndex = value;
	}

	public bool IsReady()
	{
		return ready;
	}

	private void SetReady(bool value)
	{
		ready = value;
	}

	public bool IsFiring()
	{
		return firing;
	}

	private void SetFiring(bool value)
	{
		firing = value;
	}

	public MeshRenderer GetBodyRenderer()
	{
		return bodyRenderer;
	}

	private void SetBodyRenderer(MeshRenderer value)
	{
		bodyRenderer = value;
	}

	public ParticleSystem GetMuzzleFlash()
	{
		return muzzleFlash;
	}

	private void SetMuzzleFlash(ParticleSystem value)
	{
		muzzleFlash = value;
	}

	public Rigidbody GetBody()
	{
		return body;
	}

	private void SetBody(Rigidbody value)
	{
		body = value;
	}

	public WeaponRaycast GetRaycast()
	{
		return raycast;
	}

	private void SetRaycast(WeaponRaycast value)
	{
		raycast = value;
	}

	/// <summary>
	/// Muzzle is the shot's own transform. The renderer and particle system are the first found on
	/// the object or its children, and either is null if none exists.
	/// </summary>
	public void Bind(GameObject _shot)
	{
		Muzzle = _shot.GetComponent<Transform>();
		SetBodyRenderer(_shot.GetComponentInChildren<MeshRenderer>());
		SetMuzzleFlash(_shot.GetComponentInChildren<ParticleSystem>());
	}
}
