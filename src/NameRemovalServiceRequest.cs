/// <summary>
/// Sends operation 10 with the name to remove.
/// </summary>
internal sealed class NameRemovalServiceRequest : NameChangeServiceRequest, NameRemovalRequest
{
    public NameRemovalServiceRequest() : base("The name could not be removed")
    {
    }

    protected override byte GetOperationCode()
    {
        return 10;
    }
}
