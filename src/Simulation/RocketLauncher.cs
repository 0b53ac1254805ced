/*
 * Unity component that hands its lifecycle to a RocketLauncherController. The controller is
 * created and Initialize is called once dependencies are injected. After that, Start resets it,
 * enabling and disabling toggle it, and Update and LateUpdate drive firing each frame.
 */
using UnityEngine;
using Fabric;
using Svelto.DataStructures;
using Svelto.IoC;

namespace Simulation
{
	public sealed class RocketLauncher : BaseWeapon, IInjectionListener
	{
		RocketLauncherController		_internalWeapon;

		public	RocketLauncherConfig	rocketSpecific;
		[Inject]
		internal IPlayerStateProvider					machineCluster
		{
			get { return _machineCluster; }
			set { _machineCluster = value; }
		}

		IPlayerStateProvider		_machineCluster;

		internal override ActionContext weapon
		{
			get { return _internalWeapon; }
		}

		void Start ()
		{
			_internalWeapon.ResetLauncher(this);
		}

		void	OnEnable()
		{
			// _internalWeapon is set only in OnDependenciesInjected, so this guards an enable that
			// happens before then.
			if ( _internalWeapon != null)
			{
				_internalWeapon.OnActivated();
			}
		}

		void	OnDisable()
		{
			_internalWeapon.OnDeactivated();
		}

		void	Update()
		{
			_internalWeapon.UpdateFiring();
		}

		void	LateUpdate()
		{
			_internalWeapon.LateUpdateLauncher();
		}

		#region IInjectionListener
		void IInjectionListener.OnDependenciesInjected()
		{
			_internalWeapon = new RocketLauncherController(this);
			Initialize();
		}
		#endregion
	}
}
