using System.Collections.Generic;

/// <summary>
/// What the player has picked for play across scenes: the plane, league and event, the boosts for
/// the next race, and the last event's result.
/// </summary>
public class PlayState
{
    public static PlayState current = new PlayState();

    public Vehicle activeVehicle;
    public AbstractEvent activeEvent;
    public League activeLeague;
    public EventResult activeEventResult;
    public List<AbilityConfig> boosts = new List<AbilityConfig>();

    private readonly System.Random random = new System.Random();

    public void SetActiveEvent(AbstractEvent leagueEvent)
    {
        this.activeEvent = leagueEvent;
    }

    public void SetActiveVehicle(Vehicle vehicle)
    {
        this.activeVehicle = vehicle;
    }

    public void ClearBoosts()
    {
        this.boosts.Clear();
    }

    /// <summary>
    /// Draws from its own generator, so the race's seeded Random is left as it was.
    /// </summary>
    public float RandomRange(float min, float max)
    {
        return min + (float)this.random.NextDouble() * (max - min);
    }

    /// <summary>
    /// Drops the racer subscriptions of the event in play, so that none outlives its race.
    /// </summary>
    public static void DetachEvents()
    {
        if (current.activeEvent != null)
        {
            current.activeEvent.ExitEvent();
        }
    }
}
