// Stand-in for UnityEngine.RPC (legacy networking): marks a script method the server may call.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPCAttribute : Attribute
    {
    }
}
