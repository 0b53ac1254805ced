/// <summary>
/// The game's localized strings.
/// </summary>
internal sealed class StringTable : StringTableBase<StringTable>
{
}
