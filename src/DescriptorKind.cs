/// <summary>
/// The kinds of DescriptorBase.
/// </summary>
internal enum DescriptorKind
{
    Field
}
