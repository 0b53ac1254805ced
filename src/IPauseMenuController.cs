/// <summary>
/// The pause menu screen, which the pause widget is handed to and whose buttons it reports.
/// </summary>
internal interface IPauseMenuController
{
    void SetWidget(IPauseMenuWidget widget);

    void Clicked(ButtonType buttonType);
}
