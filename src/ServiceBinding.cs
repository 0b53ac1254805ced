/// <summary>
/// The binding that BezFactoryAdapter hands each unit it creates.
/// </summary>
internal sealed class ServiceBinding
{
}
