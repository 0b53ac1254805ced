/*
 * Reads and writes one element of a one-dimensional array, identified by an array reference and a
 * long index, through MemberAccessor's boxed-value API. CopyFrom and Clone take over the same
 * array object rather than a copy, so writes through either accessor land in one array.
 */
using System;

sealed class ArrayElementAccessor : MemberAccessor {
    private System.Array array;

    private long index;

    public System.Array GetArray() {
        return this.array;
    }

    public void SetArray(System.Array a) {
        this.array = a;
    }

    public long GetIndex() {
        return this.index;
    }

    public void SetIndex(long a) {
        this.index = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Object GetBoxedValue() {
        return this.array.GetValue(this.index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBoxedValue(System.Object value) {
        this.array.SetValue(value, this.index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind GetValueKind() {
        return ValueKind.ArrayElement;
    }

    /// <summary>
    /// The name is set before the kind check, so a non-ArrayElement orig still overwrites the name
    /// before ArgumentOutOfRangeException is thrown.
    /// </summary>
    public override CloneableValue CopyFrom(CloneableValue orig) {
        this.SetName(orig.GetName());
        ValueKind kind = orig.GetValueKind();
        if (kind == ValueKind.ArrayElement) {
            ArrayElementAccessor actual = (ArrayElementAccessor)orig;
            this.SetArray(actual.GetArray());
            this.SetIndex(actual.GetIndex());
            this.hvs(actual.hvr());
        } else {
            throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    public override CloneableValue Clone() {
        ArrayElementAccessor result = new ArrayElementAccessor();
        result.SetArray(this.array);
        result.SetIndex(this.index);
        result.hvs(this.hvr());
        result.SetName(this.GetName());
        return result;
    }

    /// <summary>
    /// Two accessors match when they hold the same index and the very same array object. An
    /// accessor of another type fails the cast with InvalidCastException.
    /// </summary>
    public override bool __n10e6a1efad45bfee1b315947(MemberAccessor other) {
        ArrayElementAccessor orig = (ArrayElementAccessor)other;
        return this.GetIndex() == orig.GetIndex() && this.GetArray() == orig.GetArray();
    }
}
