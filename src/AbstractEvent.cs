using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for race event assets. Subclasses keep score and ranking and hook racer events in
/// SubscribeEvents, which StartEvent calls and ExitEvent undoes.
/// </summary>
public abstract class AbstractEvent : ScriptableObject
{
    public delegate void OnScoreChangedHandler(int score, string description);

    public string id;
    public bool unlocked;
    public TrackSettings track;
    public VictoryCondition victory;

    /// <summary>
    /// Feeds Random.seed when racers spawn, so the AI lineup is the same each run of this event.
    /// </summary>
    public int seed = 12345;
    public int aiCount;
    public League aiLeauge;
    public float aiDifficulty = 1f;
    public int aiUpgradesMin;
    public int aiUpgradesMax = 1;
    public bool disableBombs;

    public int recommendedRank = 1;

    public bool canHaveSpeedUpgrades;
    public bool canHaveHandlingUpgrades;
    public bool canHaveAccelerationUpgrades;
    public bool canHaveSpecialUpgrades;

    public string iOSLeaderboardId;
    public string AndroidLeaderboardId;
    public List<ProgressData> progressResult;

    /// <summary>
    /// Index into the track's spawn points; the player spawns there even if it is past aiCount.
    /// </summary>
    public int playerSpawnIndex = 5;

    public abstract RaceEventType eventType { get; }

    public string leaderboardId
    {
        get
        {
#if UNITY_IOS
            return iOSLeaderboardId;
#else
            return AndroidLeaderboardId;
#endif
        }
    }

    public abstract LeaderboardType leaderboardType { get; }

    public abstract LeaderboardOrder leaderboardOrder { get; }

    public bool isRecommendedRank(Vehicle vehicle)
    {
        return (ProfileManager.GetVehicleRank(vehicle) >= recommendedRank);
    }

    public abstract void StartEvent();

    public abstract void UpdateEvent();

    public abstract void NotifyFinishedEvent();

    public abstract void ExitEvent();

    public event OnScoreChangedHandler OnScoreChanged;

    public abstract RaceEventType EventType { get; }

    public virtual int LapCount
    {
        get { return 0; }
    }

    public abstract float GetResultNormal();

    public abstract float GetLeaderboardValue();

    public abstract int GetCurrentScore();

    public abstract void SetCurrentScore(int score);

    public abstract void IncrementCurrentScore(int score, string description);

    public abstract string iconSprite { get; }
    public abstract int iconSpriteWidth { get; }
    public abstract int iconSpriteHeight { get; }
    
    public class ProgressData
    {
        public float normal;
        public string text;
        public EventResultType? star;
    }

    protected void RaiseOnScoreChanged(int score, string description = null)
    {
        if (OnScoreChanged != null)
        {
            OnScoreChanged(score, description);
        }
    }

    public T GetAsType<T>() where T : AbstractEvent
    {
        return (T) this;
    }

    public abstract float GetRaceProgress(Racer racer);

    /// <summary>
    /// Formats as minutes:seconds:hundredths. Milliseconds divided by 10 is at most 99, so the
    /// carry branch never runs. 75.5 seconds gives "1:15:50".
    /// </summary>
    public static string FormatTime(float time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        // Whole minutes, so hours count as 60 minutes each.
        int min = (int)t.TotalMinutes;
        int sec = t.Seconds;
        int milli = t.Milliseconds / 10;

        if (milli >= 100)
        {
            sec += 1;
            milli = 0;
        }

        return string.Format("{0}:{1:00}:{2:00}", min, sec, milli);
    }

    public static string FormatDistance(float distance)
    {
        return string.Format("{0:n0}[sup]m[/sup]", distance);
    }

    public abstract string FormatScore(float value);

    protected abstract void SubscribeEvents();

    protected abstract void UnsubscribeEvents();
}
