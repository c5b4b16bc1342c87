using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Race helpers: the order of racers and time strings.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Race order: finished racers first by finish time, then the others by lap, then by distance
    /// round it.
    /// </summary>
    public static void Sort<T>(List<T> racers, T player) where T : Racer
    {
        List<T> ordered = racers
            .OrderByDescending(r => r.FinishedRace)
            .ThenBy(r => r.FinishedRace ? r.RaceTime : 0f)
            .ThenByDescending(r => r.CurrentLap)
            .ThenByDescending(r => r.trackPointInfo.distance)
            .ToList();
        racers.Clear();
        racers.AddRange(ordered);
    }

    /// <summary>
    /// Fills whole minutes, seconds and hundredths into the format.
    /// </summary>
    public static string FormatTimeString(float seconds, string format)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        return string.Format(format, (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
    }
}
