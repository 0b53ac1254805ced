/// <summary>
/// What a BezFactoryAdapter creates.
/// </summary>
internal interface IBezUnit
{
}
