/// <summary>
/// The chassis an AI-driven machine is built with.
/// </summary>
internal sealed class MachineAI
{
}
