/// <summary>
/// What a ControllerFactory creates.
/// </summary>
internal interface abg
{
}
