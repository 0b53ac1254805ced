internal interface ICharacterInputHandler
{
    void HandleCharacterInput(InputCharacterData input);
}
