/*
 * Runs a lap race. StartEvent hooks the racer checkpoint and finish events and the race-start
 * event, and takes the player's track position as the baseline for distance scoring. Each frame
 * UpdateEvent, which the controller's racing loop calls, re-ranks all racers and turns new forward
 * distance into score. Crossing checkpoint 0 counts a lap, and going past the lap count flags the
 * racer finished; the player's finish then builds the controller's EventResult from place and
 * elapsed time. NotifyFinishedEvent ranks the racers still on track behind everyone already
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassicRaceEvent : AbstractEvent
{
    public int laps = 3;
    /// <summary>
    /// Baseline for distance scoring: the player's track distance when score was last awarded,
    /// moved back by one track length when the player wraps past the last control point.
    /// </summary>
    private float previousPlayerDistance;
    /// <summary>
    /// Control point index seen on the previous UpdateEvent, used to spot wraps and jumps.
    /// </summary>
    private float previousPlayerIndex;

    public override LeaderboardType leaderboardType
    {
        get { return LeaderboardType.Time; }
    }

    public override LeaderboardOrder leaderboardOrder
    {
        get { return LeaderboardOrder.Lowest; }
    }

    public override int LapCount
    {
        get
        {
            return laps;
        }
    }

    public override RaceEventType EventType
    {
        get { return RaceEventType.ClassicRace; }
    }

    public override void StartEvent()
    {
        SubscribeEvents();

        RaceController controller = RaceController.Instance;
        if (!controller)
        {
            Debug.LogError("No valid RaceController Instance!");
        }

        Racer player = RaceController.Instance.Player;
        if (!player)
        {
            Debug.LogError("No valid player Instance!");
        }
        // Both baselines start at the spawn position, so scoring counts only movement from the
        // start grid.
        previousPlayerDistance = RaceController.Instance.Player.trackPointInfo.distance;
        previousPlayerIndex = player.trackPointInfo.index;
    }

    public override string FormatScore(float value)
    {
        return Utility.FormatTimeString(value, "{0}:{1:00}.{2:00}s");
    }

    public override void ExitEvent()
    {
        UnsubscribeEvents();
    }

    protected override void SubscribeEvents()
    {
        Racer.OnCheckPoint += OnRacerCheckPoint;
        Racer.OnFinishedRace += OnRacerFinished;
        Racer.OnLapComplete += OnRacerLapComplete;
        RaceController.OnRaceStart += OnRaceStart;
    }

    protected override void UnsubscribeEvents()
    {
        Racer.OnCheckPoint -= OnRacerCheckPoint;
        Racer.OnFinishedRace -= OnRacerFinished;
        Racer.OnLapComplete -= OnRacerLapComplete;
        RaceController.OnRaceStart -= OnRaceStart;
    }

    private void OnRaceStart(RaceController controller)
    {
        // Elapsed race time counts from here. Time.time is scaled time, so it stands still while
        // PauseRace holds timeScale at 0, which keeps pauses out of the leaderboard value.
        RaceState.current.raceStartTime = Time.time;
    }

    public override int GetCurrentScore()
    {
        return RaceState.current.score;
    }

    public override void SetCurrentScore(int newScore)
    {
        RaceState.current.score = newScore;
        RaiseOnScoreChanged(RaceState.current.score);
    }

    public override void IncrementCurrentScore(int scoreIncrease, string description)
    {
        RaceState.current.score += scoreIncrease;
        RaiseOnScoreChanged(RaceState.current.score, description);
    }

    public override float GetResultNormal()
    {
        Debug.LogError("Impliment me!");
        return 0;
    }

    public override float GetLeaderboardValue()
    {
        // Seconds since OnRaceStart; leaderboardOrder ranks these lowest first.
        return Time.time - RaceState.current.raceStartTime;
    }

    public override float GetRaceProgress(Racer racer)
    {
        // Progress across all laps: CurrentLap is 1 on the first lap, so halfway round lap 1 of a
        // 3-lap race gives (0 + 0.5) / 3 = 1/6.
        float lapProgress = racer.trackPointInfo.distance / Track.Instance.trackLength;
        return (racer.CurrentLap - 1 + lapProgress) / laps;
    }

    private void OnRacerCheckPoint(Racer racer, CheckPoint checkPoint)
    {
        // Checkpoint 0 is treated as the lap line. With laps = 3, the crossing that takes
        // CurrentLap from 3 to 4 marks the racer finished; the check runs on every checkpoint, so
        // later checkpoints only set the flag again.
        if (checkPoint.id == 0)
        {
            racer.CurrentLap++;
        }

        if (racer.CurrentLap > laps)
        {
            racer.FinishedRace = true;
        }
    }

    private void OnRacerLapComplete(Racer racer, int nextLap)
    {
        // NO-OP
    }

    private void OnRacerFinished(Racer racer)
    {
        RaceController controller = RaceController.Instance;
        if (racer.isPlayer)
        {
            EventResultType type;
            string resultString = string.Empty;
            // Place maps to stars: 1st gets three, 2nd two, 3rd one and anything lower none, each
            // with an ordinal suffix for the result text.
            switch (racer.PositionInRace)
            {
                case 1:
                    type = EventResultType.ThreeStar;
                    resultString = racer.PositionInRace + "st";
                    break;
                case 2:
                    type = EventResultType.TwoStar;
                    resultString = racer.PositionInRace + "nd";
                    break;
                case 3:
                    type = EventResultType.OneStar;
                    resultString = racer.PositionInRace + "rd";
                    break;
                default:
                    type = EventResultType.None;
                    resultString = racer.PositionInRace + "th";
                    break;
            }
            controller.currentResult = new EventResult();
            controller.currentResult.leagueEvent = PlayState.current.activeEvent;
            controller.currentResult.league = PlayState.current.activeLeague;
            controller.currentResult.score = controller.currentEvent.GetCurrentScore();
            controller.currentResult.resultString = resultString;
            controller.currentResult.wasQuit = false;
            controller.currentResult.leaderboardValue = GetLeaderboardValue();

            // A star place takes the victory condition's value for that tier as the result normal.
            if ((int)type > 0)
            {
                Debug.Log("Got place " + type);
                controller.currentResult.normal = controller.currentEvent.victory.GetTier(type).value;
            }
            else
            {
                Debug.Log("Did not win race");
                // Without a podium place, the racers outside the top three share the one-star
                // value. With 8 racers, 5th place gives total 5, plc 2 and youIn 3, so normal is
                // 3/5 of the one-star value; 4th gives 4/5 and last gives 0. With three racers or
                // fewer, normal is not set here.
                int total = controller.racers.Count;
                int plc = racer.PositionInRace;
                total -= 3;
                plc -= 3;
                Debug.Log("Losing racers: "+total);
                if (total > 0)
                {
                    float lost3Stars = controller.currentEvent.victory.GetTier(EventResultType.OneStar).value;
                    float starsPerRacer = lost3Stars / total;
                    int youIn = total - plc;
                    controller.currentResult.normal = youIn * starsPerRacer;
                }
            }
        }
    }

    public override void UpdateEvent()
    {
        RaceController controller = RaceController.Instance;

        if (!controller)
        {
            Debug.LogError("Invalid Race Controller Instance!");
            return;
        }

        GameSettings settings = ServiceManager.Instance.settings;
        if (!settings)
        {
            Debug.LogError("Invalid Settings Instance!");
            return;
        }

        Racer player = controller.Player;

        // Update order of racers
        Utility.Sort<Racer>(controller.racers, controller.Player);
        // Places follow the list order that Utility.Sort leaves, so index 0 is position 1.
        for (int i = 0; i < controller.racers.Count; i++)
        {
            controller.racers[i].PositionInRace = i + 1;
        }

        float currentPlayerDistance = player.trackPointInfo.distance;
        int currentPlayerIndex = player.trackPointInfo.index;

        // Adjust the baseline when the player reaches another control point. Wrap example with
        // trackLength 1000: previous distance 990 at the last index, now 5 at index 0; the
        // baseline becomes -10, so the step counts as 15 m. Other backward moves keep the
        // baseline, so no score comes until the player passes it again.
        if (currentPlayerIndex != previousPlayerIndex)
        {
            if (currentPlayerIndex < previousPlayerIndex)
            {
                if (currentPlayerIndex == 0 &&
                    previousPlayerIndex == Track.Instance.controlPoints.Length - 1)
                {
                    previousPlayerDistance -= Track.Instance.trackLength;
                }
            }
            else if (Mathf.Abs(previousPlayerIndex - currentPlayerIndex) > 1)
            {
                // A forward jump of two or more control points resets the baseline, so the skipped
                // stretch earns nothing.
                previousPlayerDistance = currentPlayerDistance;
            }
            previousPlayerIndex = currentPlayerIndex;
        }

        // Score is floored, and the baseline moves only when at least one point is awarded, so
        // fractions carry over: with scorePerMeter 2, 0.3 m gives 0 and keeps the baseline, and a
        // further 0.3 m then gives 1.
        int score = Mathf.FloorToInt((currentPlayerDistance - previousPlayerDistance) * settings.scorePerMeter);
        if (score > 0)
        {
            IncrementCurrentScore(score, null);
            previousPlayerDistance = currentPlayerDistance;
        }
    }

    public override void NotifyFinishedEvent()
    {
        RaceController controller = RaceController.Instance;

        if (!controller)
        {
            Debug.LogError("Invalid Race Controller Instance!");
            return;
        }

        GameSettings settings = ServiceManager.Instance.settings;
        if (!settings)
        {
            Debug.LogError("Invalid Settings Instance!");
            return;
        }

        // Update order of unfinished racers
        List<Racer> unfinished = new List<Racer>();
        // Finished racers keep their places and the rest are sorted in behind them, so with 2
        // finished the first unfinished racer becomes 3rd. RaceController calls this on entering
        // Finished and then every frame of PostRace.
        int finishedRacers = 0;
        foreach (Racer racer in controller.racers)
        {
            if (!racer.FinishedRace)
            {
                unfinished.Add(racer);
            }
            else
            {
                finishedRacers++;
            }
        }
        Utility.Sort<Racer>(unfinished, controller.Player);

        for (int i = 0; i < unfinished.Count; i++)
        {
            unfinished[i].PositionInRace = i + 1 + finishedRacers;
        }
    }

    public override string iconSprite
    {
        get { return "IconClassicRace"; }
    }

    public override int iconSpriteHeight
    {
        get { return 100; }
    }

    public override int iconSpriteWidth
    {
        get { return 100; }
    }

    public override RaceEventType eventType
    {
        get { return RaceEventType.ClassicRace; }
    }
}
