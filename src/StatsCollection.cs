using Svelto.DataStructures;
using ExitGames.Client.Photon;
using UnityEngine;

#region HelperClasses
    /// <summary>
    /// Base for handlers of one Photon event code; HandleEvent passes the event through to
    /// ProcessEvent.
    /// </summary>
    internal abstract class PhotonEventHandler
    {
        public abstract int GetEventCode();
        protected abstract void ProcessEvent( EventData eventData );
        protected PhotonEventHandler()
        {
        }
        public void HandleEvent( EventData eventData )
        {
            ProcessEvent( eventData );
        }
    }
    /// <summary>
    /// Immutable pairing of a stat id and its unsigned value.
    /// </summary>
    internal struct InGameStat
    {
        private InGameStatId _statId;
        
        private uint _value;
        
        public InGameStat(InGameStatId statId, uint value)
        {
            this._statId = statId;
            this._value = value;
        }

        public InGameStatId GetStatId()
        {
            return this._statId;
        }
        
        public uint GetValue()
        {
            return this._value;
        }
        

    }
#endregion Helpers
