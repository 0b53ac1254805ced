/// <summary>
/// The GUI screens the router can open; None is the game with no screen open.
/// </summary>
internal enum GuiScreens
{
    None,
    PauseMenu,
    BuyPremium,
    LeagueScreen,
    BattleStatsScreen,
    EnterPlanetDialogue,
    CubeSelector,
    Depot,
    TechTree,
    Garage
}
