// Stand-in for the game's analytics service: race events are logged, not sent.
using UnityEngine;

public class AnalyticsController
{
    public static AnalyticsController Instance = new AnalyticsController();

    public void StartEvent(League league, AbstractEvent leagueEvent)
    {
        Debug.Log("Analytics: start " + leagueEvent);
    }

    public void WinEvent(League league, AbstractEvent leagueEvent, EventResultType result, float value)
    {
        Debug.Log("Analytics: win " + leagueEvent + " " + result + " " + value);
    }

    public void FailEvent(League league, AbstractEvent leagueEvent, float value)
    {
        Debug.Log("Analytics: fail " + leagueEvent + " " + value);
    }

    public void AbandonEvent(League league, AbstractEvent leagueEvent)
    {
        Debug.Log("Analytics: abandon " + leagueEvent);
    }

    public void LeaveEvent(League league, AbstractEvent leagueEvent)
    {
        Debug.Log("Analytics: leave " + leagueEvent);
    }
}
