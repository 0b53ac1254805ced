using System;
using System.Collections.Generic;

/// <summary>
/// The player's platoon: its tag, id, admin and members. Without an id the player is in no platoon.
/// </summary>
internal sealed class PlatoonState : ICloneable
{
    private readonly string _tag;
    private readonly string _platoonId;
    private string _adminId;
    private readonly List<QueueItem> _members = new List<QueueItem>();

    public PlatoonState()
    {
    }

    public PlatoonState(string tag, string platoonId, string adminId)
    {
        _tag = tag;
        _platoonId = platoonId;
        _adminId = adminId;
    }

    /// <summary>
    /// True when the player is in a platoon.
    /// </summary>
    public bool idx()
    {
        return !string.IsNullOrEmpty(_platoonId);
    }

    public string idr()
    {
        return _platoonId;
    }

    public IList<QueueItem> idw()
    {
        return _members.AsReadOnly();
    }

    /// <summary>
    /// The number of members, each of whom fills one slot.
    /// </summary>
    public int idy()
    {
        return _members.Count;
    }

    public void idz(QueueItem member)
    {
        _members.Add(member);
    }

    public void iea(string memberName)
    {
        _members.RemoveAll(member => member.name == memberName);
    }

    public void ieb(string memberName, QueueItem.le status)
    {
        QueueItem member = _members.Find(m => m.name == memberName);
        if (member != null)
        {
            member.gkp = status;
        }
    }

    /// <summary>
    /// The key the server sends with the admin: it makes that player the admin.
    /// </summary>
    public void SetItemKey(string adminId)
    {
        _adminId = adminId;
    }

    public object Clone()
    {
        PlatoonState copy = new PlatoonState(_tag, _platoonId, _adminId);
        foreach (QueueItem member in _members)
        {
            copy.idz(new QueueItem(member.name, member.gkp));
        }
        return copy;
    }
}
