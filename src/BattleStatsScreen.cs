using UnityEngine;

/// <summary>
/// The battle's end screen with its stats: a panel the router opens and closes.
/// </summary>
internal sealed class BattleStatsScreen : PanelScreen
{
    public BattleStatsScreen(GameObject panel) : base(panel)
    {
    }

    public override GuiScreens GetGuiScreen()
    {
        return GuiScreens.BattleStatsScreen;
    }
}
