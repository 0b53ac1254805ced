/*
 * Queues one platoon invite at a time and shows its popup on a later tick, once the injected
 * service is no longer busy. State moves from None to Pending on BeginInvite, then to Shown after
 * the popup opens. Accepting, declining, ignoring, hiding or assigning a popup resets it to None.
 * Nothing is shown until Activate has been called.
 */
using System;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker;
using UnityEngine;
using Object = UnityEngine.Object;

#region contexts
#endregion //contexts

#region Requests
#endregion  //requests

#region Command
#endregion  //Commands

#region Event Handler

internal sealed class PlatoonInviteController : ITickable
{
	private string _inviterName;
	private InviteState _state;
	private bool _active;
	private PlatoonInvitePopup _popup;

	[Inject]
	internal GameService PlatoonService
	{
		private get; set;
	}

	public void Activate()
	{
		_active = true;
	}

	public void BeginInvite(string inviterName)
	{
		// A second invite arriving while one is pending or shown is dropped, and the first
		// inviter's name is kept.
		if (_state == InviteState.None)
		{
			_inviterName = inviterName;
			_state = InviteState.Pending;
		}
	}

	public void Tick(float deltaTime)
	{
		if (!_active)
			return;

		if (_state == InviteState.Pending && !PlatoonService.IsBusy())
		{
			ShowPopup();
			_state = InviteState.Shown;
		}
	}

	public void SetPopup(PlatoonInvitePopup popup)
	{
		_state = InviteState.None;
		_popup = popup;
	}

	public void Accept()
	{
		_state = InviteState.None;
		PlatoonService.AcceptPlatoonInvite(_inviterName);
	}

	public void Decline()
	{
		_state = InviteState.None;
		PlatoonService.DeclinePlatoonInvite(_inviterName);
	}

	public void Ignore()
	{
		_state = InviteState.None;
		PlatoonService.IgnorePlatoonInvite();
	}

	public void HidePopup()
	{
		_state = InviteState.None;
		if (_popup != null && _popup.enabled)
			_popup.Hide();
	}

	private void ShowPopup()
	{
		if (_popup != null)
			_popup.Show(_inviterName);
	}

	private enum InviteState
	{
		None,
		Pending,
		Shown
	}
}

#endregion  //Eventhandler
