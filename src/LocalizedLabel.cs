/// <summary>
/// A log event that can never be selected and renders as a string-table entry, then a space, then
/// its KeyCode() value.
/// </summary>
internal sealed class LocalizedLabel : StandardErrorWindowLogEvent
{
    public LocalizedLabel(string source) : base(source)
    { }

    public override bool IsSelectable()
    {
        return false;
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(StringTableBase<StringTable>.Instance.GetString(StringDecoder.GetString(-1602870460)));
        stringBuilder.Append(' ');
        stringBuilder.Append(KeyCode());
        return stringBuilder.ToString();
    }
}
