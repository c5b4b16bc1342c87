using System;
using UnityEngine;

/// <summary>
/// Fuel per plane, kept in the profile: a race costs fuel, and a point recharges every
/// GetRechargeTime() seconds of real time up to the maximum.
/// </summary>
public static class FuelManager
{
    public static float GetMaxFuel(Vehicle vehicle)
    {
        return ServiceManager.Settings.maxFuel;
    }

    public static int GetFuelCost()
    {
        return ServiceManager.Settings.fuelCost;
    }

    public static float GetRechargeTime()
    {
        return ServiceManager.Settings.fuelRechargeTime;
    }

    public static int GetVehicleFuel(Vehicle vehicle)
    {
        return PlayerPrefs.GetInt("fuel_" + vehicle.vehicleName, (int)GetMaxFuel(vehicle));
    }

    /// <summary>
    /// A plane unlocked with cash races on infinite fuel.
    /// </summary>
    public static bool hasEnoughFuel(Vehicle vehicle)
    {
        RecalculateFuel(vehicle);
        return ProfileManager.wasUnlockedWithCash(vehicle.vehicleName) || GetVehicleFuel(vehicle) >= GetFuelCost();
    }

    /// <summary>
    /// Adds the points recharged since the last one; the time left over counts toward the next.
    /// </summary>
    public static void RecalculateFuel(Vehicle vehicle)
    {
        int fuel = GetVehicleFuel(vehicle);
        if (fuel >= GetMaxFuel(vehicle))
        {
            return;
        }
        DateTime last = GetLastRecharge(vehicle);
        int points = (int)((DateTime.UtcNow - last).TotalSeconds / GetRechargeTime());
        if (points > 0)
        {
            SetFuel(vehicle, Math.Min((int)GetMaxFuel(vehicle), fuel + points), last.AddSeconds(points * GetRechargeTime()));
        }
    }

    public static float GetPointRechargeRemaining(Vehicle vehicle)
    {
        return GetRechargeTime() - (float)(DateTime.UtcNow - GetLastRecharge(vehicle)).TotalSeconds;
    }

    /// <summary>
    /// The recharge clock starts when a full tank is first drawn on.
    /// </summary>
    public static void ConsumeFuel(Vehicle vehicle)
    {
        RecalculateFuel(vehicle);
        int fuel = GetVehicleFuel(vehicle);
        SetFuel(vehicle, fuel - GetFuelCost(), fuel >= GetMaxFuel(vehicle) ? DateTime.UtcNow : GetLastRecharge(vehicle));
    }

    /// <summary>
    /// Asks to refuel for the plane's refuel price in coins; the callback hears whether the tank was
    /// filled.
    /// </summary>
    public static void Refuel(Vehicle vehicle, Action<bool> callback)
    {
        Dialogs.RefuelWithCoins(vehicle, delegate(bool accepted)
        {
            if (!accepted)
            {
                callback(false);
            }
            else if (ProfileManager.coins < vehicle.refuelPrice.value)
            {
                Dialogs.NotEnoughCoins(delegate { callback(false); });
            }
            else
            {
                ProfileManager.coins -= vehicle.refuelPrice.value;
                SetFuel(vehicle, (int)GetMaxFuel(vehicle), DateTime.UtcNow);
                callback(true);
            }
        });
    }

    static DateTime GetLastRecharge(Vehicle vehicle)
    {
        long ticks;
        return long.TryParse(PlayerPrefs.GetString("fuelTime_" + vehicle.vehicleName), out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.UtcNow;
    }

    static void SetFuel(Vehicle vehicle, int fuel, DateTime lastRecharge)
    {
        PlayerPrefs.SetInt("fuel_" + vehicle.vehicleName, fuel);
        PlayerPrefs.SetString("fuelTime_" + vehicle.vehicleName, lastRecharge.Ticks.ToString());
    }
}
