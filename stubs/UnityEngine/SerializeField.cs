// Stand-in for UnityEngine.SerializeField: marks a private field the inspector sets.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
