/// <summary>
/// Where a NamedEntry's value comes from.
/// </summary>
internal enum NamedValueSource
{
}
