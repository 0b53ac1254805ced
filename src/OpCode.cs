/// <summary>
/// The service a server call goes to.
/// </summary>
internal enum OpCode
{
    OP_GAME
}
