using Svelto.ES.Legacy;

/// <summary>
/// The context whose engines root holds the components: a component can leave it.
/// </summary>
internal interface IEntitySystemContext
{
    void RemoveComponent(IComponent component);
}
