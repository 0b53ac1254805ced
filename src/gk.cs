/// <summary>
/// The data provider that ControllerFactory hands each controller it creates.
/// </summary>
internal sealed class gk
{
}
