using System.Globalization;
using Simulation;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Drives the battle stats view: a fusion tower that changes hands shows in the colour of its new
/// side on the fusion tower panel, and each side's upgrade level (the towers it holds) lights its
/// pips and, from the fusion tower settings the server gives, shows its protonium bonus and the
/// seconds cut off its respawn wait.
/// </summary>
internal sealed class BattleStatsPresenter
{
    private NormalModeBattleStatsView _view;

    [Inject]
    internal GameEventSource Events { private get; set; }

    [Inject]
    internal bny Towers { private get; set; }

    [Inject]
    internal IServiceRequestFactory Requests { private get; set; }

    public void RegisterView(NormalModeBattleStatsView view)
    {
        _view = view;
        Events.Subscribe<rd>(OnTargetChanged);
    }

    public void UnregisterView()
    {
        Events.Unsubscribe<rd>(OnTargetChanged);
        _view = null;
    }

    /// <summary>
    /// The settings are asked for on every change; the request keeps them after the first answer.
    /// </summary>
    private void OnTargetChanged(rd change)
    {
        if (change.targetType != TargetType.FusionTower)
            return;
        _view.EnableFusionTowerPanel();
        _view.RegisterTower(change.isLocalTeam ? TeamSide.Team0 : TeamSide.Team1, change.targetId);
        int teamLevel = Towers.CountTowers(true);
        int enemyLevel = Towers.CountTowers(false);
        _view.UpdateTowersUpgradeColor(teamLevel, enemyLevel);
        Requests.Create<IFusionTowersRequest>().SetAnswer(new ServiceAnswer<FusionTowersData>(
            settings => ShowUpgrades(settings, teamLevel, enemyLevel),
            failure => Utility.Console.LogError(failure.errorTitle))).Execute();
    }

    private void ShowUpgrades(FusionTowersData settings, int teamLevel, int enemyLevel)
    {
        if (_view == null)
            return;
        FusionTowersUpgradeData team = Upgrade(settings, teamLevel);
        FusionTowersUpgradeData enemy = Upgrade(settings, enemyLevel);
        _view.UpdateProtonivityLabel(Percent(team), Percent(enemy));
        _view.UpdateReduceTimeLabel(Seconds(team), Seconds(enemy));
    }

    /// <summary>
    /// Null for a level the settings give nothing for (no towers held).
    /// </summary>
    private static FusionTowersUpgradeData Upgrade(FusionTowersData settings, int level)
    {
        FusionTowersUpgradeData upgrade;
        settings.upgradeData.TryGetValue((uint)level, out upgrade);
        return upgrade;
    }

    private static string Percent(FusionTowersUpgradeData upgrade)
    {
        return upgrade != null ? UnityEngine.Mathf.RoundToInt(upgrade.firstValue * 100f).ToString(CultureInfo.InvariantCulture) : "0";
    }

    private static string Seconds(FusionTowersUpgradeData upgrade)
    {
        return upgrade != null ? upgrade.secondValue.ToString(CultureInfo.InvariantCulture) : "0";
    }
}
