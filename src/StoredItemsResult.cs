/// <summary>
/// The id of a removed platoon invite and the ids still open.
/// </summary>
internal struct StoredItemsResult
{
    public readonly string removedId;

    public readonly string[] remainingIds;

    public StoredItemsResult(string removedId, string[] remainingIds)
    {
        this.removedId = removedId;
        this.remainingIds = remainingIds;
    }
}
