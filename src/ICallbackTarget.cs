/// <summary>
/// A listener that can be removed again.
/// </summary>
internal interface ICallbackTarget
{
}
