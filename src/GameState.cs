using System.Collections.Generic;

/// <summary>
/// What the server requests have loaded this session, kept so that later requests answer from it.
/// </summary>
internal static class GameState
{
    public static AutoRegenHealthSettingsData AutoRegenHealthSettings;

    /// <summary>
    /// Soft, then hard currency.
    /// </summary>
    public static uint[] adlu;

    /// <summary>
    /// Amounts by id, as the balance replies gave them.
    /// </summary>
    public static Dictionary<uint, uint> admb;

    /// <summary>
    /// The current garage slot, as the server last gave it.
    /// </summary>
    public static uint[] adln;

    /// <summary>
    /// The garage slots by slot id.
    /// </summary>
    public static Dictionary<uint, GarageSlotData> adlo = new Dictionary<uint, GarageSlotData>();

    public static PlayerRankData admv;

    public static Dictionary<CubeTypeID, CubeTypeStats> cubeWeaponSettingsList;

    public static FusionTowersData FusionTowers;

    /// <summary>
    /// The cube database version.
    /// </summary>
    public static gd adnf;
}
