/*
 * Holds the game's tuning values as a ScriptableObject asset: score per meter, the ad abilities
 * for each race kind, fuel limits and the league list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tuning: score, start powerups, fuel and the leagues.
/// </summary>
public class GameSettings : ScriptableObject
{
    public float scorePerMeter = 1f;

    public List<AbilityConfig> watchAdAbilitiesRace = new List<AbilityConfig>();
    public List<AbilityConfig> watchAdAbilitiesTimeExtension = new List<AbilityConfig>();
    public List<AbilityConfig> watchAdAbilitiesTimeTrial = new List<AbilityConfig>();

    public int maxFuel = 5;
    public int fuelCost = 1;
    public float fuelRechargeTime = 600f;

    public List<League> leagues = new List<League>();

    public string formatSoftCurrency(int value)
    {
        // The "n0" format groups thousands with the culture's separator and drops decimals, so
        // 12345 shows as 12,345.
        return value.ToString("n0");
    }
}
