/// <summary>
/// The method of a service that a server call runs.
/// </summary>
internal enum Method
{
    MET_DEFAULT
}
