using System.Collections.Generic;

/// <summary>
/// The aim of the players' tools as the server last sent it: the camera yaw by tool index.
/// </summary>
internal sealed class TransferService
{
    private readonly Dictionary<int, float> _yawByTool = new Dictionary<int, float>();

    public void dzm(int toolIndex, float yaw)
    {
        _yawByTool[toolIndex] = yaw;
    }

    /// <summary>
    /// A tool never sent throws KeyNotFoundException.
    /// </summary>
    public float GetYaw(int toolIndex)
    {
        return _yawByTool[toolIndex];
    }
}
