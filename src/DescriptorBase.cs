/// <summary>
/// Base of the descriptors, each telling its kind.
/// </summary>
internal abstract class DescriptorBase
{
    public abstract DescriptorKind Kind();
}
