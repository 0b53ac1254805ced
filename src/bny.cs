using System.Collections.Generic;

/// <summary>
/// The fusion towers held by a team, by the side they are on for the local player: the local
/// team's or another's.
/// </summary>
internal sealed class bny
{
    private readonly Dictionary<int, bool> _allied = new Dictionary<int, bool>();

    public void zpj(bool isAlly, int towerId)
    {
        _allied[towerId] = isAlly;
    }

    public int CountTowers(bool allied)
    {
        int count = 0;
        foreach (bool isAlly in _allied.Values)
        {
            if (isAlly == allied)
                count++;
        }
        return count;
    }
}
