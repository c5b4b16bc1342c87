/// <summary>
/// Stars an event's result earns; None is 0.
/// </summary>
public enum EventResultType
{
    None = 0,
    OneStar,
    TwoStar,
    ThreeStar
}

/// <summary>
/// The outcome of one event. Its result is the best tier of the event's victory condition whose
/// value normal reaches, and its tier is that tier.
/// </summary>
public class EventResult
{
    public AbstractEvent leagueEvent;
    public League league;
    public int score;
    public string resultString;
    public bool wasQuit;
    public float leaderboardValue;
    public float normal;

    public EventResultType result
    {
        get
        {
            for (var type = EventResultType.ThreeStar; type > EventResultType.None; type--)
            {
                if (this.normal >= this.leagueEvent.victory.GetTier(type).value)
                {
                    return type;
                }
            }
            return EventResultType.None;
        }
    }

    public VictoryCondition.Tier tier
    {
        get { return this.leagueEvent.victory.GetTier(this.result); }
    }
}
