using UnityEngine;

internal interface IPlayerEntry
{
    /// <summary>
    /// The cell of the machine's grid the entry fills.
    /// </summary>
    Byte3 GetGridPosition();

    /// <summary>
    /// The 24 cube orientations: index / 4 picks where the cube's top points (up, down, forward,
    /// back, right, left) and index % 4 the quarter turns about its own up axis.
    /// </summary>
    static Quaternion oym(int rotationIndex)
    {
        Quaternion top;
        switch (rotationIndex / 4)
        {
            case 0: top = Quaternion.identity; break;
            case 1: top = Quaternion.Euler(180f, 0f, 0f); break;
            case 2: top = Quaternion.Euler(90f, 0f, 0f); break;
            case 3: top = Quaternion.Euler(-90f, 0f, 0f); break;
            case 4: top = Quaternion.Euler(0f, 0f, -90f); break;
            default: top = Quaternion.Euler(0f, 0f, 90f); break;
        }
        return top * Quaternion.Euler(0f, 90f * (rotationIndex % 4), 0f);
    }
}
