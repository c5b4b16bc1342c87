using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a racer flies: its plane's stats with upgrades and difficulty applied, and the powerup it
/// carries.
/// </summary>
public class RacerConfig
{
    public const float upgradeBonus = 0.05f;

    public Vehicle vehicle;
    public float speed;
    public float acceleration;
    public float handling;
    public AbilityConfig powerupAbility;

    /// <summary>
    /// The player's plane with the profile's upgrades of each stat.
    /// </summary>
    public static RacerConfig LoadPlayerConfig(Vehicle vehicle)
    {
        return new RacerConfig
        {
            vehicle = vehicle,
            speed = vehicle.speed * Bonus(ProfileManager.GetUpgrades(vehicle, StatType.Speed)),
            acceleration = vehicle.acceleration * Bonus(ProfileManager.GetUpgrades(vehicle, StatType.Acceleration)),
            handling = vehicle.handling * Bonus(ProfileManager.GetUpgrades(vehicle, StatType.Handling))
        };
    }

    /// <summary>
    /// The next plane of the queue at the event's difficulty, with aiUpgradesMin to aiUpgradesMax
    /// upgrades of every stat drawn from the race's seeded Random.
    /// </summary>
    public static RacerConfig GenerateAIConfig(int spawnIndex, AbstractEvent raceEvent, Queue<Vehicle> vehicles)
    {
        Vehicle vehicle = vehicles.Dequeue();
        float bonus = Bonus(Random.Range(raceEvent.aiUpgradesMin, raceEvent.aiUpgradesMax + 1)) * raceEvent.aiDifficulty;
        return new RacerConfig
        {
            vehicle = vehicle,
            speed = vehicle.speed * bonus,
            acceleration = vehicle.acceleration * bonus,
            handling = vehicle.handling * bonus
        };
    }

    static float Bonus(int upgrades)
    {
        return 1f + upgradeBonus * upgrades;
    }

    public void SetPowerupAbility(AbilityConfig ability)
    {
        this.powerupAbility = ability;
    }
}
