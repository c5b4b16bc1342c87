// Stand-in for the game's leaderboard service: no one is signed in here, so nothing syncs.
using UnityEngine;

public class LeaderboardController
{
    public static LeaderboardController Instance = new LeaderboardController();

    public bool isSignedIn
    {
        get { return false; }
    }

    public void Sync(League league, AbstractEvent leagueEvent)
    {
        Debug.Log("Leaderboard: not signed in, " + leagueEvent + " not synced");
    }
}
