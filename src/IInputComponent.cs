using Svelto.ES.Legacy;

/// <summary>
/// A component that takes the player's input: it handles it through the handler interfaces it
/// implements (ICharacterInputHandler, IEditingInputHandler, IHandleMouseWheel).
/// </summary>
internal interface IInputComponent : IComponent
{
}
