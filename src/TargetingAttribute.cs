using System;

/// <summary>
/// Marker only, carries no data; it can be placed on classes and methods.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class TargetingAttribute : Attribute
{
}
