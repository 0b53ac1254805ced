internal interface IEditingInputHandler
{
    void HandleEditingInput(InputEditingData input);
}
