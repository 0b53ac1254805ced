/// <summary>
/// Why the chat server turned a request down. The values are the server's return codes
/// (ChatServiceLayer.ChatReturnCode), 0 being success.
/// </summary>
internal enum ChatReasonCode
{
    STR_CHAT_REASON_USER_DOES_NOT_EXIST = 1
}
