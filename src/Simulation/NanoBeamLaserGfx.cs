/*
 * Stretches a beam along its local z axis to reach a hit point and keeps the inner beam transform
 * aimed at that point, rolled toward the main camera. StartBeam and StopBeam grow or shrink the z
 * scale with a HOTween sequence, or jump straight there. _tween is non-null while a sequence runs;
 * IsTweening reports this, and UpdateBeam skips its rescale meanwhile. Awake caches the main
 * camera for UpdateFaceCamera.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Simulation
{
	public class NanoBeamLaserGfx : MonoBehaviour
	{
		const float TWEEN_TIME = 0.1f;

		public Transform beam;
		private Vector3 _hitPosition;
		private Transform _cameraTransform;
		/// <summary>
		/// The z scale is distance times this factor; for example, a distance of 10 gives a scale
		/// of 25.
		/// </summary>
		public float beamScaleFactor = 2.5f;
		private bool _isActive;
        private Sequence _tween;

		private float m_MaxRange;

		public bool IsActive
		{
			get { return _isActive; }
		}

		public bool IsTweening
		{
			get { return _tween != null; }
		}

		public float MaxRange
		{
			get { return m_MaxRange; }
			set { m_MaxRange = value; }
		}

        void Awake()
		{
			_cameraTransform = Camera.main.transform;
		}

		/// <summary>
		/// The tween time grows with the share of MaxRange covered: a distance of 20 with MaxRange
		/// 40 gives 0.5 × 0.1 = 0.05 s. onComplete runs when the tween ends, or at once when
		/// runTween is false.
		/// </summary>
		public void StartBeam(bool runTween, float distance, TweenDelegate.TweenCallback onComplete)
		{
			gameObject.SetActive(true);
			_isActive = true;

			if (runTween)
			{
				if (_tween != null)
					_tween.Kill();

				_tween = StartTween(
					distance * beamScaleFactor,
					distance / MaxRange * TWEEN_TIME,
					() =>
					{
						// _tween is cleared before onComplete, so IsTweening already reads false
						// inside the callback.
						_tween = null;
						onComplete();
					}, 
					() =>
					{
					});
			}
			else
			{
				var endScale = transform.localScale;
				endScale.z = distance * beamScaleFactor;
				transform.localScale = endScale;
				onComplete();
			}
		}

		/// <summary>
		/// IsActive turns false at once, even while the shrink tween still runs; the object is
		/// disabled only when the tween completes.
		/// </summary>
		public void StopBeam(bool runTween)
		{
			_isActive = false;

			if (runTween)
			{
				if (_tween != null)
					_tween.Kill();

				_tween = StartTween(
					0,
					TWEEN_TIME,
					() =>
					{
						_tween = null;
						this.gameObject.SetActive(false);
					},
					() =>
					{
					});
			}
			else
			{
				_tween = null;
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// This is ignored while a grow or shrink tween is running, so it can't fight the tween
		/// over the z scale.
		/// </summary>
		public void UpdateBeam(Vector3 hitPosition, float distance)
		{
			if (_tween != null)
				return;

			var tr = transform;		
			_hitPosition = hitPosition;

			var scale = distance * beamScaleFactor;
			var tempScale = tr.localScale;
			tempScale.z = scale;
			tr.localScale = tempScale;

			UpdateFaceCamera();
		}

		void UpdateFaceCamera()
		{
			var directionToCamera = _cameraTransform.position - beam.position;
			// Using the direction to the camera as the up vector rolls the beam around its length
			// to face the viewer.
			beam.LookAt(_hitPosition, directionToCamera);
		}
		
		/// <summary>
		/// Only z changes; x and y are taken from the scale at call time.
		/// </summary>
		Sequence StartTween(float targetScale, float duration, TweenDelegate.TweenCallback onComplete, TweenDelegate.TweenCallback onUpdate)
		{
			var tween = new Sequence(new SequenceParms()
				.OnComplete(onComplete)
				.OnUpdate(onUpdate));
			
			var scale = this.transform.localScale;
			scale.z = targetScale;
			
			tween.Append(HOTween.To(transform, duration, new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseOutSine)));
			
			tween.Play();
			
			return tween;
		}
		
		/// <summary>
		/// Disabling the object kills a running tween, so a later StartBeam begins with IsTweening
		/// false.
		/// </summary>
		void OnDisable()
		{
			if (_tween != null)
			{
				_tween.Kill();
				_tween = null;
			}
		}
	}
}
