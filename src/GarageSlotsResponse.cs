using System.Collections.Generic;

#region Helpers

/// <summary>
/// Parsed garage slots, plus the slot id the server sends back with them.
/// </summary>
internal sealed class GarageSlotsResponse
{
    public List<GarageSlotDependency> slots;
    public uint createdSlotId;
}
#endregion Helpers
