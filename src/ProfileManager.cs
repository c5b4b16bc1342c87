using System;
using UnityEngine;

/// <summary>
/// The player's profile, kept through PlayerPrefs: coins, event results, the current league, the
/// planes owned and their upgrades.
/// </summary>
public static class ProfileManager
{
    public static int coins
    {
        get { return PlayerPrefs.GetInt("coins"); }
        set { PlayerPrefs.SetInt("coins", value); }
    }

    public static bool hasPlayedRace
    {
        get { return PlayerPrefs.GetInt("hasPlayedRace") == 1; }
        set { PlayerPrefs.SetInt("hasPlayedRace", value ? 1 : 0); }
    }

    public static EventResultType? GetEventResult(League league, AbstractEvent leagueEvent)
    {
        string key = ResultKey(league, leagueEvent);
        return PlayerPrefs.HasKey(key) ? (EventResultType)PlayerPrefs.GetInt(key) : (EventResultType?)null;
    }

    public static void SetEventResult(League league, AbstractEvent leagueEvent, EventResultType result)
    {
        PlayerPrefs.SetInt(ResultKey(league, leagueEvent), (int)result);
    }

    /// <summary>
    /// A race run with no league picked keeps its result under no league's name.
    /// </summary>
    static string ResultKey(League league, AbstractEvent leagueEvent)
    {
        return "result_" + (league == null ? string.Empty : league.name) + "_" + leagueEvent.id;
    }

    public static League GetCurrentLeague()
    {
        string name = PlayerPrefs.GetString("currentLeague");
        return ServiceManager.Settings.leagues.Find(league => league.name == name);
    }

    public static void SetCurrentLeague(League league)
    {
        PlayerPrefs.SetString("currentLeague", league.name);
    }

    public static int GetUpgrades(Vehicle vehicle, StatType stat)
    {
        return PlayerPrefs.GetInt("upgrades_" + vehicle.vehicleName + "_" + stat);
    }

    /// <summary>
    /// A plane starts at rank 1 and goes up a rank with each upgrade.
    /// </summary>
    public static int GetVehicleRank(Vehicle vehicle)
    {
        int rank = 1;
        foreach (StatType stat in Enum.GetValues(typeof(StatType)))
        {
            rank += GetUpgrades(vehicle, stat);
        }
        return rank;
    }

    /// <summary>
    /// A plane that costs nothing is owned from the start.
    /// </summary>
    public static bool isVehicleUnlocked(Vehicle vehicle)
    {
        return vehicle.price.value == 0 || PlayerPrefs.GetInt("unlocked_" + vehicle.vehicleName) == 1;
    }

    public static bool wasUnlockedWithCash(string vehicleName)
    {
        return PlayerPrefs.GetInt("unlockedWithCash_" + vehicleName) == 1;
    }

    public static void UnlockVehicle(Vehicle vehicle, bool withCash)
    {
        PlayerPrefs.SetInt("unlocked_" + vehicle.vehicleName, 1);
        if (withCash)
        {
            PlayerPrefs.SetInt("unlockedWithCash_" + vehicle.vehicleName, 1);
        }
    }
}
