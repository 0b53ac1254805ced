using System;
using Xunit;

/// <summary>
/// Tests of cloning, element access and kind-to-kind conversion of the value components.
/// </summary>
public class ValueModelTests
{
    [Fact]
    public void ValuesCloneWithTheirNameAndValue()
    {
        ShortValue shortValue = new ShortValue();
        shortValue.SetName("hp");
        shortValue.SetShortValue(12);
        NumericValueComponent numeric = new NumericValueComponent();
        numeric.SetName("speed");
        numeric.SetValue(2.5);
        PointerValue pointer = new PointerValue();
        pointer.SetName("handle");
        pointer.SetPointer((IntPtr)99);

        ShortValue shortClone = (ShortValue)shortValue.Clone();
        NumericValueComponent numericClone = (NumericValueComponent)numeric.Clone();
        PointerValue pointerClone = (PointerValue)pointer.Clone();
        // Changing the source after cloning leaves the clone's value as it was.
        shortValue.SetShortValue(1);

        Assert.Equal(("hp", (short)12), (shortClone.GetName(), shortClone.GetShortValue()));
        Assert.Equal(("speed", 2.5), (numericClone.GetName(), numericClone.GetValue()));
        Assert.Equal(("handle", (IntPtr)99), (pointerClone.GetName(), pointerClone.GetPointer()));
    }

    [Fact]
    public void ArrayElementAccessorGoesThroughTheLiveArray()
    {
        int[] scores = { 5, 6, 7 };
        ArrayElementAccessor accessor = new ArrayElementAccessor();
        accessor.SetName("score");
        accessor.SetArray(scores);
        accessor.SetIndex(1);

        ArrayElementAccessor clone = (ArrayElementAccessor)accessor.Clone();
        // The clone shares the same array, so writing through it changes scores and what the
        // original accessor reads.
        clone.SetBoxedValue(60);
        Assert.Equal(60, scores[1]);
        Assert.Equal(60, accessor.GetBoxedValue());
        Assert.Equal("score", clone.GetName());
        Assert.True(accessor.__n10e6a1efad45bfee1b315947(clone));

        ArrayElementAccessor sameContents = new ArrayElementAccessor();
        sameContents.SetArray(new[] { 5, 60, 7 });
        sameContents.SetIndex(1);
        // An array with equal contents does not match, because comparison goes by the array
        // itself.
        Assert.False(accessor.__n10e6a1efad45bfee1b315947(sameContents));
        accessor.SetIndex(3);
        // The index is checked only when reading: 3 is past the end of a three-element array.
        Assert.Throws<IndexOutOfRangeException>(() => accessor.GetBoxedValue());
    }

    [Fact]
    public void CopyFromConvertsBetweenKinds()
    {
        ShortValue source = new ShortValue();
        source.SetName("hp");
        source.SetShortValue(-5);
        NumericValueComponent numeric = new NumericValueComponent();
        numeric.CopyFrom(source);
        Assert.Equal(("hp", -5.0), (numeric.GetName(), numeric.GetValue()));

        numeric.SetValue(3.9);
        ShortValue target = new ShortValue();
        Assert.Same(target, target.CopyFrom(numeric));
        // 3.9 is truncated to 3, and CopyFrom returns the target itself.
        Assert.Equal(3, target.GetShortValue());

        StringValue text = new StringValue();
        text.SetBoxedValue("42");
        target.CopyFrom(text);
        Assert.Equal(42, target.GetShortValue());

        UShortValue unsigned = new UShortValue();
        unsigned.SetBoxedValue(65535);
        target.CopyFrom(unsigned);
        // 65535 has the same 16 bits as the short -1.
        Assert.Equal(-1, target.GetShortValue());

        PointerValue pointer = new PointerValue();
        pointer.CopyFrom(source);
        Assert.Equal((IntPtr)(-5), pointer.GetPointer());
        target.CopyFrom(pointer);
        Assert.Equal(-5, target.GetShortValue());

        // A long above 2^53 loses its last bit in the double.
        LongValue big = new LongValue();
        big.SetBoxedValue((1L << 53) + 1);
        numeric.CopyFrom(big);
        // 2^53 + 1 = 9007199254740993 rounds to 9007199254740992.
        Assert.Equal((double)(1L << 53), numeric.GetValue());
    }

    [Fact]
    public void ShortValueNarrowsBoxedNumbersAndRejectsOutOfRangeText()
    {
        ShortValue value = new ShortValue();
        value.SetBoxedValue(70000);
        // Only the low 16 bits are kept: 70000 - 65536 = 4464.
        Assert.Equal((short)4464, value.GetBoxedValue());
        value.SetBoxedValue(-2.9);
        // -2.9 truncates toward zero, giving -2.
        Assert.Equal(-2, value.GetShortValue());
        // Text is parsed with a range check, so "70000" throws instead of wrapping.
        Assert.Throws<OverflowException>(() => value.SetBoxedValue("70000"));
    }

    [Fact]
    public void CopyFromAKindWithNoCaseThrows()
    {
        ArrayElementAccessor accessor = new ArrayElementAccessor();
        accessor.SetArray(new int[1]);
        // A kind with no conversion case throws in both directions.
        Assert.Throws<ArgumentOutOfRangeException>(() => new ShortValue().CopyFrom(accessor));
        Assert.Throws<ArgumentOutOfRangeException>(() => accessor.CopyFrom(new ShortValue()));

        // The name is taken before the kind is checked.
        PointerValue pointer = new PointerValue();
        pointer.SetName("handle");
        NumericValueComponent numeric = new NumericValueComponent();
        Assert.Throws<ArgumentOutOfRangeException>(() => numeric.CopyFrom(pointer));
        Assert.Equal("handle", numeric.GetName());
    }
}
