/// <summary>
/// The rank label of a chat message's sender, as the server numbers it (0 to 4); LocalizationKeys
/// gives each its texts.
/// </summary>
internal enum LabelKey
{
}
