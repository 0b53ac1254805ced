/// <summary>
/// The IBezUnit that BezFactoryAdapter creates, bound to the adapter's binding.
/// </summary>
internal sealed class DefaultBez : IBezUnit
{
    private readonly ServiceBinding _binding;

    public DefaultBez(ServiceBinding binding)
    {
        _binding = binding;
    }
}
