namespace ChatServiceLayer
{
    /// <summary>
    /// The return code of a chat server operation: 0 is success, any other value a
    /// ChatReasonCode.
    /// </summary>
    internal enum ChatReturnCode
    {
    }
}
