/*
 * Drives the look and sound of a beam with two modes, a normal beam and an attacking beam, plus
 * muzzle flashes, one impact particle effect at the hit point, and audio posted through Fabric's
 * EventManager. StartBeam opens the beam in the mode the BeamState selects. Later UpdateBeam calls
 * switch modes whenever the attacking flag flips, and once neither beam is tweening they stretch
 * the active beam and move the impact effect. StopBeam and Deactivate shut it down. Only one
 * impact effect and one hit sound are tracked at a time. Start caches the muzzle flash particle
 * systems that every later call uses.
 */
using Fabric;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Simulation
{
    public class NanoBeamGfxController : MonoBehaviour
    {
		/// <summary>
		/// Shown while the state is not attacking; its scaling and tweening are in
		/// NanoBeamLaserGfx.
		/// </summary>
		public NanoBeamLaserGfx NormalBeam;
		public NanoBeamGfx AttackingBeam;
		
		/// <summary>
		/// The impact particle system now playing, or null; ActivateImpactEffect and
		/// DeactivateImpactEffect keep this pointing at a single effect.
		/// </summary>
		private ParticleSystem _currentEffect;
		/// <summary>
		/// The object and event name of the hit sound now playing. While the object is set,
		/// ActivateSound posts nothing new, and DeactivateImpactEffect stops exactly this sound.
		/// </summary>
		private GameObject _currentHitObject;
		private string _currentAudio;
		
		private ParticleSystem _muzzleFlashAttackParticle;
		private ParticleSystem _muzzleFlashParticle;
		
		private ParticleSystem _healingEffect;
		private ParticleSystem _attackingEffect;
		private ParticleSystem _protoniumEffect;
		private ParticleSystem _dustImpactEffect;
		private ParticleSystem _hitSelfEffect;
		private ParticleSystem _fusionShieldEffect;
        
        /// <summary>
        /// Each effect setter keeps only the ParticleSystem on the given object, so the value must
        /// be non-null and carry one.
        /// </summary>
        public GameObject HealingEffect
		{
			set { _healingEffect = value.GetComponent<ParticleSystem>();   }
		}

		public GameObject AttackingEffect
		{
			set { _attackingEffect = value.GetComponent<ParticleSystem>(); }
		}

		public GameObject ProtoniumEffect
		{
			set { _protoniumEffect = value.GetComponent<ParticleSystem>(); }
		}

		public GameObject DustImpactEffect
		{
			set { _dustImpactEffect = value.GetComponent<ParticleSystem>(); }
		}
		
		public GameObject HitSelfEffect
		{
			set { _hitSelfEffect = value.GetComponent<ParticleSystem>(); }
		}

		public GameObject FusionShieldEffect
		{
			set { _fusionShieldEffect = value.GetComponent<ParticleSystem>(); }
		}

		private GameObject backupMuzzleFlash;
		private GameObject backupAttackMuzzleFlash;
		
		/// <summary>
		/// The getter is private, so outside code can only assign; Start reads the particle system
		/// from this object.
		/// </summary>
		public GameObject MuzzleFlash
		{
			private get { return backupMuzzleFlash; }
			set { backupMuzzleFlash = value; }
		}
		
		public GameObject MuzzleFlashAttack
		{
			private get { return backupAttackMuzzleFlash; }
			set { backupAttackMuzzleFlash = value; }
		}

		private BeamEffects effects;
		
		public BeamEffects Effects
		{
			get { return effects; }
			set { effects = value; }
		}
		
		/// <summary>
		/// Write-only; it pushes the same range to both beams, and NanoBeamLaserGfx divides by it
		/// to time its grow tween.
		/// </summary>
		public float MaxRange
		{
			set
			{
				NormalBeam.MaxRange = value;
				AttackingBeam.MaxRange = value;
			}
		}
        
        /// <summary>
        /// Both beams start hidden. MuzzleFlash and MuzzleFlashAttack must be assigned before this
        /// runs, or the GetComponent calls throw.
        /// </summary>
        void Start()
		{
			NormalBeam.gameObject.SetActive(false);
			AttackingBeam.gameObject.SetActive(false);
			_muzzleFlashAttackParticle = MuzzleFlashAttack.GetComponent<ParticleSystem>();
			_muzzleFlashParticle = MuzzleFlash.GetComponent<ParticleSystem>();
		}

		/// <summary>
		/// The flags are copied into locals because a ref parameter cannot be captured by the
		/// completion lambdas, which run after the tween ends; status is only read here.
		/// </summary>
		internal void UpdateBeam(Vector3 hitPoint, float maxRange, ref BeamState status, Vector3 hitNormal)
		{
			// attacking leaves out protected hits, while isAttacking is the raw hit flag. For
			// example, hitTarget true with isProtected true keeps the normal beam, and
			// SelectImpactEffect then picks the hit-self effect.
			var attacking = status.hitTarget && !status.isProtected;
			var isAttacking = status.hitTarget;
			var isHealing = status.isFusionHit;
			var isOverflowAttacking = status.isProtected;
			var isHittingGround = status.hasHit;
			var targetType = status.hitTargetType;

			// Entering attack mode: the attacking beam grows in by tween, and the normal beam is
			// only stopped, without a tween, in the completion callback, so it stays visible until
			// the attacking beam reaches full length.
			if (attacking && !AttackingBeam.IsActive)
			{
				AttackingBeam.StartBeam(true, maxRange, () =>
				{
					SelectImpactEffect(isAttacking, isHealing, isOverflowAttacking, isHittingGround, targetType);
					UpdateImpactEffect(hitPoint, hitNormal);
					NormalBeam.StopBeam(false);
				});

				MuzzleFlashAttack.SetActive(true);
				_muzzleFlashAttackParticle.Play(true);

				MuzzleFlash.SetActive(false);
				_muzzleFlashParticle.Stop(true);

				EventManager.Instance.PostEvent(Effects.DisruptorStart, EventAction.PlaySound, null, gameObject);
				
				// A live cube swaps the disruptor loop for the electro-plate loop.
				if(status.hitLiveCube)
					EventManager.Instance.PostEvent(Effects.AudioHitElectroPlateLoop, EventAction.PlaySound, null, gameObject);
				else
					EventManager.Instance.PostEvent(Effects.DisruptorLoop, EventAction.PlaySound, null, gameObject);
				
				EventManager.Instance.PostEvent(Effects.LaserLoop, EventAction.StopSound, null, gameObject);
			}
			else if (!attacking && AttackingBeam.IsActive)
			{
				AttackingBeam.StopBeam(true);
				
				NormalBeam.StartBeam(false, maxRange, () =>
				{
					SelectImpactEffect(isAttacking, isHealing, isOverflowAttacking, isHittingGround, targetType);
					UpdateImpactEffect(hitPoint, hitNormal);
				});

				MuzzleFlashAttack.SetActive(false);
				_muzzleFlashAttackParticle.Stop(true);

				MuzzleFlash.SetActive(true);
				_muzzleFlashParticle.Play(true);

				// Both possible loops are stopped, since either one may be playing.
				EventManager.Instance.PostEvent(Effects.DisruptorEnd, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.AudioHitElectroPlateLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.DisruptorLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.LaserLoop, EventAction.PlaySound, null, gameObject);
			}

			// While either beam tweens, rescaling and impact placement wait; the completion
			// callbacks place the impact effect when the tween ends.
			if (!AttackingBeam.IsTweening && !NormalBeam.IsTweening)
			{
				if (NormalBeam.IsActive)
                    NormalBeam.UpdateBeam(hitPoint, maxRange);

				if (AttackingBeam.IsActive)
                    AttackingBeam.UpdateBeam(hitPoint, maxRange);

				// This uses the live status rather than the copies captured for the callbacks.
				SelectImpactEffect(status.hitTarget, status.isFusionHit, status.isProtected, status.hasHit, status.hitTargetType);
                UpdateImpactEffect(hitPoint, hitNormal);
			}
		}
		
		/// <summary>
		/// runTweenImmediately is never changed, so the chosen beam always grows in by tween and
		/// the impact effect first appears in its completion callback. Only the chosen beam and its
		/// muzzle flash are touched.
		/// </summary>
		internal void StartBeam(Vector3 hitPoint, float maxRange, ref BeamState status, Vector3 hitNormal)
		{
			var runTweenImmediately = true;
			var attacking = status.hitTarget && !status.isProtected;
			var isAttacking = status.hitTarget;
			var isHealing = status.isFusionHit;
			var isOverflowAttacking = status.isProtected;
			var isHittingGround = status.hasHit;
			var targetType = status.hitTargetType;

			if (attacking)
			{
				AttackingBeam.StartBeam(runTweenImmediately, maxRange, () =>
				{
					SelectImpactEffect(isAttacking, isHealing, isOverflowAttacking, isHittingGround, targetType);
					UpdateImpactEffect(hitPoint, hitNormal);
				});

				EventManager.Instance.PostEvent(Effects.DisruptorStart, EventAction.PlaySound, null, gameObject);
				if(status.hitLiveCube)
					EventManager.Instance.PostEvent(Effects.AudioHitElectroPlateLoop, EventAction.PlaySound, null, gameObject);
				else
					EventManager.Instance.PostEvent(Effects.DisruptorLoop, EventAction.PlaySound, null, gameObject);

				MuzzleFlashAttack.SetActive(true);
				_muzzleFlashAttackParticle.Play(true);
			}
			else
			{
				NormalBeam.StartBeam(runTweenImmediately, maxRange, () =>
				{
					SelectImpactEffect(isAttacking, isHealing, isOverflowAttacking, isHittingGround, targetType);
					UpdateImpactEffect(hitPoint, hitNormal);
				});

				// The normal-mode loop starts together with its one-shot start sound; StopBeam
				// ends this loop.
				EventManager.Instance.PostEvent(Effects.LaserLoop, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.LaserStart, EventAction.PlaySound, null, gameObject);

				MuzzleFlash.SetActive(true);
				_muzzleFlashParticle.Play(true);
			}
		}

		/// <summary>
		/// The impact effect and its hit sound go first. Each beam that is active then retracts by
		/// tween and posts its end sounds; a beam that is inactive is left alone.
		/// </summary>
		public void StopBeam()
		{
			DeactivateImpactEffect(_currentEffect);
			if (AttackingBeam.IsActive)
			{
				AttackingBeam.StopBeam(true);
				EventManager.Instance.PostEvent(Effects.DisruptorEnd, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.DisruptorLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.AudioHitElectroPlateLoop, EventAction.StopSound, null, gameObject);

				MuzzleFlashAttack.SetActive(false);
				_muzzleFlashAttackParticle.Stop(true);
			}

			if (NormalBeam.IsActive)
			{
				NormalBeam.StopBeam(true);
				EventManager.Instance.PostEvent(Effects.LaserLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(Effects.LaserEnd, EventAction.PlaySound, null, gameObject);

				MuzzleFlash.SetActive(false);
				_muzzleFlashParticle.Stop(true);
			}
		}
		
		/// <summary>
		/// Passing the current effect again does nothing, so frame-by-frame calls don't restart the
		/// particles. A different effect first clears the old one together with its hit sound. p
		/// must be non-null.
		/// </summary>
		private void ActivateImpactEffect(ParticleSystem p)
		{
			if (_currentEffect == p)
				return;

			DeactivateImpactEffect(_currentEffect);

			_currentEffect = p;
			_currentEffect.gameObject.SetActive(true);
			p.Play();
		}
		
		private void DeactivateImpactEffect(ParticleSystem p)
		{
			// This sound step runs even when p is null, so the hit sound stops even with no effect
			// showing.
			if (_currentHitObject != null)
			{
				EventManager.Instance.PostEvent(_currentAudio, EventAction.StopSound, null, _currentHitObject);
                _currentHitObject = null;
			}
            
			// A null or already hidden effect returns here, leaving _currentEffect unchanged.
			if (p == null || !p.gameObject.activeSelf)
				return;

			// Clear removes the particles still alive so they don't linger once the effect is
			// shown again.
			p.Stop();
			p.Clear();
			p.gameObject.SetActive(false);
			_currentEffect = null;
		}
		
		/// <summary>
		/// Priority is protected hit, then target hit, then ground hit, else nothing. A TeamBase or
		/// FusionTower target gets the protonium effect even when isHealing is true. Only the
		/// hit-self, fusion-shield and dust effects post a hit sound.
		/// </summary>
		void SelectImpactEffect(bool isAttacking, bool isHealing, bool isOverflowAttacking, bool isHittingGround, TargetType targetType)
		{
			if (isOverflowAttacking)
			{
				ActivateImpactEffect(_hitSelfEffect);
				ActivateSound(_hitSelfEffect.gameObject, Effects.AudioHitGround);
				return;
			}

			if (isAttacking)
			{
				if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
				{
					ActivateImpactEffect(_protoniumEffect);
				}
				else
				{
					var effect = isHealing ? _healingEffect : _attackingEffect;
					ActivateImpactEffect(effect);
				}

				return;
			}

			if (isHittingGround)
			{
				if (targetType == TargetType.FusionShield)
				{
					ActivateImpactEffect(_fusionShieldEffect);
					ActivateSound(_fusionShieldEffect.gameObject, Effects.AudioHitFusionShield);
				}
				else
				{
					ActivateImpactEffect(_dustImpactEffect);
					ActivateSound(_dustImpactEffect.gameObject, Effects.AudioHitGround);
				}

				return;
			}

			// Nothing was hit, so the current effect and its sound are cleared.
			DeactivateImpactEffect(_currentEffect);
		}
		
		/// <summary>
		/// This allows one hit sound at a time. Because ActivateImpactEffect clears the old sound
		/// only when the effect changes, a steady effect posts its sound once, and a changed effect
		/// stops the old sound before this posts the new one.
		/// </summary>
		private void ActivateSound(GameObject hitObject, string sound)
		{
			if(_currentHitObject != null)
				return;
			
			_currentHitObject = hitObject;
			EventManager.Instance.PostEvent(sound, EventAction.PlaySound, null, _currentHitObject);
			_currentAudio = sound;
		}

		void UpdateImpactEffect(Vector3 hitPosition, Vector3 hitNormal)
		{
			if (_currentEffect == null)
				return;

			// The effect's forward axis is turned to point along the surface normal.
			var rotation = Quaternion.LookRotation(hitNormal);

			_currentEffect.transform.position = hitPosition;
			_currentEffect.transform.rotation = rotation;
		}
		
		/// <summary>
		/// Unlike StopBeam, this stops both beams without a tween and without checking IsActive.
		/// Beams and muzzle flashes shut down before the EventManager check, so they go off even
		/// when no EventManager instance exists.
		/// </summary>
		public void Deactivate()
		{
			AttackingBeam.StopBeam(false);
			MuzzleFlashAttack.SetActive(false);
			_muzzleFlashAttackParticle.Stop(true);

			NormalBeam.StopBeam(false);
			MuzzleFlash.SetActive(false);
			_muzzleFlashParticle.Stop(true);

			// Without an EventManager instance, the impact effect and all audio are left as they
			// are.
			if (EventManager.Instance == null)
				return;

			DeactivateImpactEffect(_currentEffect);

			// All three loops are stopped, whichever mode was on.
			EventManager.Instance.PostEvent(Effects.DisruptorLoop, EventAction.StopSound, null, gameObject);
			EventManager.Instance.PostEvent(Effects.AudioHitElectroPlateLoop, EventAction.StopSound, null, gameObject);
			EventManager.Instance.PostEvent(Effects.LaserLoop, EventAction.StopSound, null, gameObject);

			if (_currentHitObject != null)
			{
				EventManager.Instance.PostEvent(Effects.AudioHitGround, EventAction.StopSound, null, _currentHitObject);
				_currentHitObject = null;
			}

		}
    }
}
