/// <summary>
/// A factory that creates a new T on each call.
/// </summary>
internal interface FactoryBase<T>
{
    T Create();
}
