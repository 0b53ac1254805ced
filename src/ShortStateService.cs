/*
 * Keeps one short value inside a ServiceBehaviour. The constructors pass their arguments straight
 * to the base class, and the getter and setter read and overwrite the field.
 */
using Svelto.ServiceLayer;

class ShortStateService : ServiceBehaviour
{
    /// <summary>
    /// Zero until SetStateValue is first called.
    /// </summary>
    private short stateValue;

    public ShortStateService(string invoker, string name) : base(invoker, name)
    {
    }

    public ShortStateService(string invoker, string name, int version) : base(invoker, name, version)
    {
    }

    public ShortStateService(string invoker, string name, string serviceKey, int version) : base(invoker, name, serviceKey, version)
    {
    }

    public short GetStateValue()
    {
        return stateValue;
    }

    /// <summary>
    /// Stores any short without checks, replacing the previous value.
    /// </summary>
    public void SetStateValue(short value)
    {
        stateValue = value;
    }
}
