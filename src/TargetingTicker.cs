using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.Ticker;

#region Helpers
    /// <summary>
    /// Assigns targeting layers and radii per rigidbody; queued entries are applied once in the
    /// next LateTick.
    /// </summary>
    internal sealed class TargetingTicker : ILateTickable
    {
        private Dictionary<Rigidbody, TargetEntry> _entries = new Dictionary<Rigidbody, TargetEntry>();

        public TargetingTicker()
        {
        }

        public void ApplyTargets(Rigidbody rb, FasterList<CubeEntity> possibleTargets, bool applyToSelf, MovementState frameQualityMgr, TargetType targetType)
        {
            var audioType = GetLayer(applyToSelf, targetType);
            var maxDist = GetRadius(applyToSelf, targetType);
            if (possibleTargets.Count > 0)
            {
                frameQualityMgr.xil(possibleTargets);
                frameQualityMgr.Setup(audioType, maxDist, rb.transform);
            }
        }

        /// <summary>
        /// Only dirty entries are applied, and the flag is cleared even when the body is gone or
        /// inactive, so those updates are dropped rather than retried.
        /// </summary>
        public void LateTick(float deltaSec)
        {
            foreach (var mgrInfo in _entries.Values)
            {
                if (mgrInfo.dirty == false)
                    continue;
                
                var rb = mgrInfo.GetBody();
                if (rb != null && rb.gameObject.activeSelf)
                {
                    var applyToSelf = mgrInfo.IsAirborne();
                    var targetType = mgrInfo.GetTargetType();
                    var audioType = GetLayer(applyToSelf, targetType);
                    var maxDist = GetRadius(applyToSelf, targetType);
                    
                    mgrInfo.GetDispatcher().Setup(audioType, maxDist, rb.transform);
                }
                mgrInfo.dirty = false;
            }
        }

        /// <summary>
        /// Nothing is queued when the shot lists no cubes.
        /// </summary>
        public void ApplyPendingTargets(ref DestructionContext shotInfo)
        {
            if (shotInfo.ctvcBlocks.Count > 0)
            {
                shotInfo.playerState.xik(shotInfo.ctvcBlocks);
                CompoundBodyBuilder.AdjustMass(shotInfo.rigidBody, shotInfo.ctvcBlocks, null);
                var mgrInfo = GetOrCreateEntry(shotInfo.rigidBody);
                mgrInfo.Set(shotInfo.rigidBody, shotInfo.ctype, shotInfo.isLocal, shotInfo.playerState);
            }
        }

        /// <summary>
        /// Unlike ApplyTargets this defers the layer update to LateTick, and also adjusts the
        /// body's mass.
        /// </summary>
        public void QueueTargets(Rigidbody rb, FasterList<CubeEntity> possibleTargets, bool applyToSelf, MovementState frameQualityMgr, TargetType targetType)
        {
            if (possibleTargets.Count > 0)
            {
                frameQualityMgr.xil(possibleTargets);
                CompoundBodyBuilder.AdjustMass(rb, null, possibleTargets);
                var mgrInfo = GetOrCreateEntry(rb);
                mgrInfo.Set(rb, targetType, applyToSelf, frameQualityMgr);

            }
        }

        /// <summary>
        /// Base and tower targets take priority over the airborne flag, and the remaining layer
        /// depends on GameFlags.abpf.
        /// </summary>
        static int GetLayer(bool mainPlayer, TargetType targetType)
        {
            if (targetType == TargetType.TeamBase)
                return LayerIds.iyi;
            if (targetType == TargetType.FusionTower)
                return LayerIds.iyk;
            if (mainPlayer)
                return LayerIds.ixr;
            if (!GameFlags.abpf())
                return LayerIds.ixv;
            return LayerIds.machine;
        }

        /// <summary>
        /// Radius is 1.5 only for an airborne entry that is not a base or tower; otherwise it is 4.
        /// </summary>
        static float GetRadius(bool applyToSelf, TargetType targetType)
        {
            if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                return 4f;
            if (applyToSelf)
                return 1.5f;
            return 4f;
        }

        /// <summary>
        /// Entries are keyed by rigidbody and never removed, so destroyed bodies stay in the
        /// dictionary.
        /// </summary>
        private TargetEntry GetOrCreateEntry(Rigidbody rb)
        {
            TargetEntry mgrInfo;
            if (_entries.TryGetValue(rb, out mgrInfo) == false)
            {
                var newMgrInfo = new TargetEntry();
                _entries[rb] = newMgrInfo;
                mgrInfo = newMgrInfo;
            }
            return mgrInfo;
        }

        private sealed class TargetEntry
        {
            public bool dirty = false;
            private bool _isAirborne;
            private MovementState _dispatcher;
            private Rigidbody _body;
            private TargetType _targetType;

            public TargetEntry()
            {
            }

            public bool IsAirborne()
            {
                return _isAirborne;
            }
            
            private void SetAirborne(bool value)
            {
                _isAirborne = value;
            }

            public MovementState GetDispatcher()
            {
                return _dispatcher;
            }

            private void SetDispatcher(MovementState value)
            {
                _dispatcher = value;
            }

            public Rigidbody GetBody()
            {
                return _body;
            }

            private void SetBody(Rigidbody value)
            {
                _body = value;
            }

            public TargetType GetTargetType()
            {
                return _targetType;
            }

            private void SetTargetType(TargetType value)
            {
                _targetType = value;
            }


            /// <summary>
            /// Later Sets overwrite earlier ones within the same tick; only the last one is
            /// applied.
            /// </summary>
            public void Set(Rigidbody rb, TargetType targetType, bool applyToSelf, MovementState frameQualityMgr)
            {
                dirty = true;
                
                SetBody(rb);
                SetTargetType(targetType);
                SetAirborne(applyToSelf);
                SetDispatcher(frameQualityMgr);
            }
        }
        
    }

#endregion Helpers
