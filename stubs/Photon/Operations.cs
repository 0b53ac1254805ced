// Stand-in for the messages of the Photon client library (ExitGames.Client.Photon): operation
// requests and responses, pushed events and Photon's hashtable.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    /// <summary>The server's answer to one operation; a ReturnCode other than 0 is a failure.</summary>
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    /// <summary>Photon's hashtable: a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }
}
