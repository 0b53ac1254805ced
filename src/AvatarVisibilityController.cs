/*
 * Hides and shows avatars by driving every registered AvatarHider and a primary and secondary
 * GameObject pair that arrives through the injected registry's pair handler. HideAvatars records
 * whether the primary was active before turning it off. ShowAvatars restores that recorded state
 * and reactivates the secondary whenever it is set.
 */
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;
using UnityEngine;

internal sealed class AvatarVisibilityController : IInjectionListener
{
	private GameObject _primaryObject;
	private GameObject _secondaryObject;
	private List<AvatarHider> _avatarHiders;
	/// <summary>
	/// Starts true, so a ShowAvatars with no earlier HideAvatars activates the primary.
	/// </summary>
	private bool _primaryWasActive = true;

	public AvatarVisibilityController()
	{
		SetAvatarHiders(new List<AvatarHider>());
	}

	void IInjectionListener.OnDependenciesInjected()
	{
		// The pair stays null until this handler fires, which is why both visibility methods
		// null-check it.
		AvatarRegistry.AddPairHandler((primary, secondary) =>
		{
			_primaryObject = primary;
			_secondaryObject = secondary;
		});
	}

	[Inject]
	public GhostCubeEvents AvatarRegistry { private get; set; }

	public List<AvatarHider> GetAvatarHiders()
	{
		return _avatarHiders;
	}

	private void SetAvatarHiders(List<AvatarHider> hiders)
	{
		_avatarHiders = hiders;
	}

	public void HideAvatars()
	{
		foreach (AvatarHider hider in GetAvatarHiders())
		{
			hider.HideAvatar();
			hider.ResetCameraPositionAndRotationToDefault();
		}

		if (_primaryObject != null)
		{
			_primaryWasActive = _primaryObject.activeSelf;
			_primaryObject.SetActive(false);
		}

		if (_secondaryObject != null)
			_secondaryObject.SetActive(false);
	}

	public void ShowAvatars()
	{
		foreach (AvatarHider hider in GetAvatarHiders())
		{
			hider.ShowAvatar();
			hider.ResetCameraPositionAndRotationToDefault();
		}

		if (_primaryObject != null)
			_primaryObject.SetActive(_primaryWasActive);

		if (_secondaryObject != null)
			_secondaryObject.SetActive(true);
	}
}
