/// <summary>
/// The kinds of the value model, one for each CloneableValue class.
/// </summary>
internal enum ValueKind
{
    Byte,
    SByte,
    Short,
    UShort,
    Int,
    UInt,
    Long,
    ULong,
    Float,
    Double,
    Numeric,
    String,
    Object,
    GDCPointer,
    DObject,
    ArrayElement
}
