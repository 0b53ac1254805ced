/// <summary>
/// Base of the sets that hold a native handle with the names of its handles.
/// </summary>
internal abstract class ResourceHandleSetBase
{
    public abstract System.IntPtr GetHandle();

    public abstract string[] GetHandleNames();
}
