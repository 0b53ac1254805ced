/// <summary>
/// Static table of key names built once, when the type is first used.
/// </summary>
internal sealed class StringTable2
{
	public StringTable2()
	{
	}

	/// <summary>
	/// Other code may index these entries by position, so appending new entries is less disruptive
	/// than inserting or reordering them.
	/// </summary>
	public static string[] KeyNames = new string[]
	{
		StringDecoder.GetString(-1602803277),
		StringDecoder.GetString(-1602803296),
		StringDecoder.GetString(-1602803245),
		StringDecoder.GetString(-1602803258),
		StringDecoder.GetString(-1602783499),
		StringDecoder.GetString(-1602783518),
		StringDecoder.GetString(-1602803299),
		StringDecoder.GetString(-1602803314),
		StringDecoder.GetString(-1602796671),
		StringDecoder.GetString(-1602796546),
		StringDecoder.GetString(-1602783472),
		StringDecoder.GetString(-1602803128),
		StringDecoder.GetString(-1602787526),
		StringDecoder.GetString(-1602787542),
		StringDecoder.GetString(-1602787477),
		StringDecoder.GetString(-1602787509),
		StringDecoder.GetString(-1602787572),
		StringDecoder.GetString(-1602787482),
		StringDecoder.GetString(-1602783479),
		StringDecoder.GetString(-1602787432),
		StringDecoder.GetString(-1602808634),
		StringDecoder.GetString(-1602787493),
		StringDecoder.GetString(-1602783450),
		StringDecoder.GetString(-1602783406),
		StringDecoder.GetString(-1602783421),
		StringDecoder.GetString(-1602783362),
		StringDecoder.GetString(-1602783384),
		StringDecoder.GetString(-1602794340),
		StringDecoder.GetString(-1602794315),
		StringDecoder.GetString(-1602794459),
		StringDecoder.GetString(-1602794404),
		StringDecoder.GetString(-1602794378),
		StringDecoder.GetString(-1602794398),
		StringDecoder.GetString(-1602796620),
		StringDecoder.GetString(-1602796564),
		StringDecoder.GetString(-1602794496),
		StringDecoder.GetString(-1602794321),
		StringDecoder.GetString(-1602796628),
		StringDecoder.GetString(-1602796601),
		StringDecoder.GetString(-1602803186),
		StringDecoder.GetString(-1602803224),
		StringDecoder.GetString(-1602803171),
		StringDecoder.GetString(-1602783335),
		StringDecoder.GetString(-1602803253),
		StringDecoder.GetString(-1602803203),
		StringDecoder.GetString(-1602803120),
		StringDecoder.GetString(-1602803129),
		StringDecoder.GetString(-1602803093),
		StringDecoder.GetString(-1602803080),
		StringDecoder.GetString(-1602803045),
		StringDecoder.GetString(-1602803019),
		StringDecoder.GetString(-1602803028),
		StringDecoder.GetString(-1602803001),
		StringDecoder.GetString(-1602785304),
		StringDecoder.GetString(-1602785468),
		StringDecoder.GetString(-1602785424),
		StringDecoder.GetString(-1602785408),
		StringDecoder.GetString(-1602785370),
		StringDecoder.GetString(-1602785316),
		StringDecoder.GetString(-1602785294),
		StringDecoder.GetString(-1602802948),
		StringDecoder.GetString(-1602802968),
		StringDecoder.GetString(-1602802941)
	};
}
