/// <summary>
/// Bundles a host, key, IV and token; the constructor stores the given array references as they
/// are.
/// </summary>
internal struct ConnectionInfo
{
    public string Host;
    public byte[] Key;
    public byte[] Iv;
    public string Token;

    public ConnectionInfo(string host, byte[] key, byte[] iv, string token)
    {
        this.Host = host;
        this.Key = key;
        this.Token = token;
        this.Iv = iv;
    }
}
