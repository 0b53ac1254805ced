/// <summary>
/// Immutable record of host, name and version, with a validity flag.
/// </summary>
internal struct ConnectionInfo2
{
	public readonly string host;

	public readonly string name;

	public readonly string version;

	public readonly bool isValid;

	public ConnectionInfo2(string hostValue, string nameValue, string versionValue, bool valid)
	{
		host = hostValue;
		name = nameValue;
		version = versionValue;
		isValid = valid;
	}
}
