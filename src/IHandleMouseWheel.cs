internal interface IHandleMouseWheel
{
    void HandleWheel(float amount);
}
