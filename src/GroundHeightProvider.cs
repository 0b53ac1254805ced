/// <summary>
/// Handed to the machine assembler with the other spawn services; no member of it is used in this
/// part.
/// </summary>
internal sealed class GroundHeightProvider
{
}
