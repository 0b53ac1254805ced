/// <summary>
/// Sends operation 9 with the player's name; an unknown player fails with
/// STR_CHAT_REASON_USER_DOES_NOT_EXIST.
/// </summary>
internal sealed class UserLookupServiceRequest : NameChangeServiceRequest, UserLookupRequest
{
    public UserLookupServiceRequest() : base("The name could not be added")
    {
    }

    protected override byte GetOperationCode()
    {
        return 9;
    }
}
