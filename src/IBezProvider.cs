/// <summary>
/// Creates the IBezUnit instances (BezFactoryAdapter).
/// </summary>
internal interface IBezProvider : FactoryBase<IBezUnit>
{
}
