/// <summary>
/// Pairs a name with whether its invite is still pending.
/// </summary>
internal struct InviteEntry
{
    public string Name;
    public bool IsPending;

    public InviteEntry(string name, bool isPending)
    {
        Name = name;
        IsPending = isPending;
    }
}
