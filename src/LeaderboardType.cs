/// <summary>
/// What an event's leaderboard ranks.
/// </summary>
public enum LeaderboardType
{
    Time
}

/// <summary>
/// Which end of an event's leaderboard is best.
/// </summary>
public enum LeaderboardOrder
{
    Lowest
}
