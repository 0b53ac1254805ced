using System;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Hands the player's input to the input components each frame: the character axes, the building
/// axes and the mouse wheel, each read from the input action named after it.
/// </summary>
internal sealed class InputEngine : IEngine, ITickable
{
    public const string MouseWheelAction = "MOUSE_WHEEL";

    private readonly FasterList<IInputComponent> _components = new FasterList<IInputComponent>();
    private readonly InputCharacterData _character = new InputCharacterData();
    private readonly InputEditingData _editing = new InputEditingData();

    public Type[] AcceptedComponents()
    {
        return new[] { typeof(IInputComponent) };
    }

    public void Add(IComponent component)
    {
        _components.Add((IInputComponent)component);
    }

    public void Remove(IComponent component)
    {
        _components.Remove((IInputComponent)component);
    }

    public void Tick(float deltaSec)
    {
        PlayerInput input = PlayerInput.GetInstance();
        foreach (CharacterInputAxis axis in Enum.GetValues(typeof(CharacterInputAxis)))
            _character[axis] = input.GetAxis(axis.ToString());
        foreach (EditingInputAxis axis in Enum.GetValues(typeof(EditingInputAxis)))
            _editing[axis] = input.GetAxis(axis.ToString());
        float wheel = input.GetAxis(MouseWheelAction);

        // A component may leave the engines root while it handles its input: it then hears no more.
        foreach (IInputComponent component in _components.ToArray())
        {
            if (component is ICharacterInputHandler && _components.Contains(component))
                ((ICharacterInputHandler)component).HandleCharacterInput(_character);
            if (component is IEditingInputHandler && _components.Contains(component))
                ((IEditingInputHandler)component).HandleEditingInput(_editing);
            if (component is IHandleMouseWheel && _components.Contains(component))
                ((IHandleMouseWheel)component).HandleWheel(wheel);
        }
    }
}
