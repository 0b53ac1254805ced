/// <summary>
/// Creates the abg instances (ControllerFactory).
/// </summary>
internal interface bfn : FactoryBase<abg>
{
}
