/*
 * Holds an object through a weak reference so it can act as a key without keeping that object
 * alive. Equality is reference identity of the live targets. The hash code is cached up front, so
 * it stays stable after collection and a dead entry can still be hashed and removed.
 */
using System;


internal sealed class WeakIdentity<T> : IEquatable<WeakIdentity<T>> where T : class
{
    private readonly int _targetHashCode;
    private readonly WeakReference _target;

    public WeakIdentity(T target)
    {
        _target = new WeakReference(target);
        // The target must not be null here. Its hash is cached because a collected target cannot
        // be asked later.
        _targetHashCode = target.GetHashCode();
    }

    public bool IsTargetAlive()
    {
        return _target.IsAlive;
    }

    public T GetTarget()
    {
        // Returns null once the target is collected, even if IsTargetAlive was just true.
        return (T)_target.Target;
    }

    public override bool Equals(object o)
    {
        if (o is WeakIdentity<T>)
        {
            return Equals((WeakIdentity<T>)o);
        }
        return false;
    }


    public bool Equals(WeakIdentity<T> other)
    {
        return this == other;
    }


    public override int GetHashCode()
    {
        return _targetHashCode;
    }


    public static bool operator !=(WeakIdentity<T> lhs, WeakIdentity<T> rhs)
    {
        return !(lhs == rhs);
    }


    public static bool operator ==(WeakIdentity<T> lhs, WeakIdentity<T> rhs)
    {
        // An identity always equals itself, so a dead key can still be found and removed.
        if ((object)lhs == (object)rhs)
        {
            return true;
        }
        if ((object)lhs == null || (object)rhs == null)
        {
            return (object)lhs == (object)rhs;
        }
        if (lhs._targetHashCode != rhs._targetHashCode)
        {
            return false;
        }
        object lhsTarget = lhs._target.Target;
        object rhsTarget = rhs._target.Target;
        // Once a target is collected, this link equals no other link.
        if (lhsTarget == null || rhsTarget == null)
        {
            return false;
        }
        // Both operands are typed object, so this compares references and ignores any Equals
        // override on T.
        return lhsTarget == rhsTarget;
    }
}
