using System;
using System.Runtime.CompilerServices;
using UnityEngine;

#region Helpers

/// <summary>
/// Eases a velocity towards a target, capping speed when slowing down and acceleration when
/// speeding up, and raises an arrived event near rest.
/// </summary>
internal sealed class SmoothDamper
    {
        private Action _onArrived = () => { };
        
		private readonly float _adaptFactor;
		private float _maxSpeed;
		private float _maxAcceleration;

		private Vector3 _up;

		public SmoothDamper(float desiredSpeed, float angularSpeed, float timeToAdapt )
		{
		    _maxSpeed = desiredSpeed;
			// The fraction of a gap closed per second, scaled by a quarter turn. Example:
			// timeToAdapt 1 and angularSpeed 1 give (1 - 0.01) / 1 * 1.5708, about 1.555.
			_adaptFactor = (1f - Mathf.Pow(0.01f, timeToAdapt/angularSpeed))/timeToAdapt * 3.1415927f * 0.5f;
            // Kept in step with _maxSpeed; SetMaxSpeed recomputes it so the two never disagree.
            _maxAcceleration = _maxSpeed * _adaptFactor;
		}

		/// <summary>
		/// Thread-safe add
		/// </summary>
		/// <param name="callback"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddArrivedListener(Action callback)
		{
			_onArrived += callback;
		}

		/// <summary>
		/// Thread-safe remove
		/// </summary>
		/// <param name="callback"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveArrivedListener(Action callback)
		{
			_onArrived -= callback;
		}

		public float GetMaxSpeed()
		{
			return _maxSpeed;
		}

		public void SetMaxSpeed(float newMaxVelocity)
		{
			_maxSpeed = newMaxVelocity;
		    _maxAcceleration = _maxSpeed * _adaptFactor;
        }


        public void SetUpAxis(Vector3 newUp)
        {
            _up = newUp;
        }	

		public Vector3 Step(Vector3 currentVel, Vector3 desiredVel, float deltaTime)
		{
		    // Decelerating: excess speed is clipped first, then the velocity decays towards the
		    // target.
		    if (currentVel.sqrMagnitude > desiredVel.sqrMagnitude)
		    {
		        if( currentVel.sqrMagnitude > _maxSpeed * _maxSpeed )
		        {
		            currentVel.Normalize();
		            currentVel *= _maxSpeed;
		        }
                // use a normal averaging
                var diff = (desiredVel - currentVel) * -_adaptFactor;
                currentVel = diff * deltaTime + desiredVel;
		    }
		    else
		    {
		        // test vs max acceleration
		        var accel = (desiredVel - currentVel)/deltaTime;

		        // Accelerating: the change per second is clamped to _maxAcceleration, and smaller
		        // changes reach the target at once.
		        if ( accel.sqrMagnitude > _maxAcceleration * _maxAcceleration)
		        {
		            accel.Normalize();
		            accel = accel * _maxAcceleration;
		        }
		        currentVel = currentVel + accel * deltaTime;
		    }
            // The arrived event only fires when the target is under 1% of max speed and the
            // remaining gap per second squared is small; it may fire on every step while that
            // holds.
            if (desiredVel.sqrMagnitude < (_maxSpeed*0.01f)*(_maxSpeed*0.01f))
            {
                if ((currentVel - desiredVel).sqrMagnitude / (deltaTime * deltaTime) < 0.031091202f)
                {
                    _onArrived();
                }
            }

            return currentVel;

		}

		/// <summary>
		/// Returns a spin correction around the up axis set by SetUpAxis; _up starts as zero, so
		/// the cross product is zero until that axis is given.
		/// </summary>
		public Vector3 GetSteeringForce(Vector3 currentSpin, Vector3 desiredSpin)
		{
            
            var velDir = Vector3.Cross(_up, currentSpin);

            if (Vector3.Dot(_up, currentSpin) < 0)
            {
                // We have spun past up, and are still spinning the wrong way
                if (velDir.sqrMagnitude > 0.00030458646f)
                {
                    velDir.Normalize();
                }
                else
                {
                    velDir = desiredSpin;
                }
            }

            var localVel = velDir * -_adaptFactor;
			return localVel;
		}
	}

#endregion Helpers
