/// <summary>
/// Listener of a bool that changes.
/// </summary>
internal interface cdd
{
    void OnBoolChanged(bool value);
}
