/// <summary>
/// The game's main text table.
/// </summary>
internal sealed class StringTable : StringTableBase<StringTable>
{
}
