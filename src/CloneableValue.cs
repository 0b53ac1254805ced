/// <summary>
/// Base of the value model: a named value of one kind that can be read and written boxed, cloned,
/// and copied from a value of another kind, converting it.
/// </summary>
internal abstract class CloneableValue
{
    private string name;

    public string GetName()
    {
        return name;
    }

    public void SetName(string newName)
    {
        name = newName;
    }

    public abstract object GetBoxedValue();

    public abstract void SetBoxedValue(object boxed);

    public abstract ValueKind GetValueKind();

    public abstract CloneableValue Clone();

    public abstract CloneableValue CopyFrom(CloneableValue other);
}
