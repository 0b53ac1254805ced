/// <summary>
/// Exposes a native handle and an array of handle names through overrides of the base class. It
/// also holds thirteen static lookup keys, each resolved through StringDecoder when the type
/// initializes, and a default capacity of 80.
/// </summary>
internal sealed class ResourceHandleSet : ResourceHandleSetBase
{
    private string[] handleNames;
    private System.IntPtr handle;

    public static readonly string LookupKey01 = StringDecoder.GetString(-1602765596);
    public static readonly string LookupKey02 = StringDecoder.GetString(-1602765544);
    public static readonly string LookupKey03 = StringDecoder.GetString(-1602765519);
    public static readonly string LookupKey04 = StringDecoder.GetString(-1602765481);
    public static readonly string LookupKey05 = StringDecoder.GetString(-1602765493);
    public static readonly string LookupKey06 = StringDecoder.GetString(-1602765459);
    public static readonly string LookupKey07 = StringDecoder.GetString(-1602765426);
    public static readonly string LookupKey08 = StringDecoder.GetString(-1602765407);
    public static readonly string LookupKey09 = StringDecoder.GetString(-1602765371);
    public static readonly string LookupKey10 = StringDecoder.GetString(-1602765338);
    public static readonly string LookupKey11 = StringDecoder.GetString(-1602765287);
    public static readonly string LookupKey12 = StringDecoder.GetString(-1602765274);
    public static readonly string LookupKey13 = StringDecoder.GetString(-1602765242);
    public static readonly uint DefaultCapacity = 80u;

    /// <summary>
    /// Returns the stored handle field as it stands; nothing here opens or releases it.
    /// </summary>
    public override System.IntPtr GetHandle()
    {
        return handle;
    }

    public override string[] GetHandleNames()
    {
        return handleNames;
    }
}
