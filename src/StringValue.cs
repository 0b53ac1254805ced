/// <summary>
/// The text kind of the value model; other kinds take it as the number the text spells.
/// </summary>
internal sealed class StringValue : PlainValue<string>
{
    public double GetParsedValue()
    {
        return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public override ValueKind GetValueKind()
    {
        return ValueKind.String;
    }
}
