/// <summary>
/// The controller of a generic error dialogue. In this part the dialogue runs itself, and
/// ShowErrorDialogueCommand keeps a field of this type that it never sets.
/// </summary>
internal sealed class GenericErrorDialogueController
{
}
