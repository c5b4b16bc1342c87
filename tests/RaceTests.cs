using System.Linq;
using UnityEngine;
using Xunit;
using State = RaceController.RaceControllerState;

public class RaceTests : SceneTest
{
    static RaceController StartRace(State until)
    {
        RaceController race = RaceScene.Build();
        Assert.True(EngineHost.StepUntil(() => race.state == until, 20000));
        return race;
    }

    [Fact]
    public void RaceRunsFromLoadToFinishedPlayer()
    {
        RaceController race = StartRace(State.PostRace);
        Racer player = race.Player;
        EventResult result = race.currentResult;

        Assert.True(player.FinishedRace);
        Assert.Equal(4, player.CurrentLap);
        Assert.Equal(6, race.racers.Count);
        string[] suffixes = { "st", "nd", "rd", "th", "th", "th" };
        Assert.Equal(player.PositionInRace + suffixes[player.PositionInRace - 1], result.resultString);
        Assert.Equal((EventResultType)Mathf.Max(0, 4 - player.PositionInRace), result.result);
        Assert.True(result.score > 1000);
        Assert.Equal(player.RaceTime, result.leaderboardValue, 2);
        Assert.Same(result, PlayState.current.activeEventResult);
        Assert.Equal(4, FuelManager.GetVehicleFuel(player.config.vehicle));

        float time = player.RaceTime;
        EngineHost.StepUntil(() => race.racers.All(r => r.FinishedRace), 5000);
        Assert.Equal(time, player.RaceTime);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, race.racers.Select(r => r.PositionInRace).OrderBy(p => p));
        Assert.All(race.racers, r => Assert.Equal(4, r.CurrentLap));
    }

    [Fact]
    public void FinishedRacersRankByTimeAheadOfTheOthersByLapThenDistance()
    {
        new RaceState { raceStartTime = 0f };
        var racers = Enumerable.Range(0, 5).Select(i => RaceScene.Root("R" + i).AddComponent<Racer>()).ToList();
        racers[0].CurrentLap = 2;
        racers[0].trackPointInfo.distance = 10f;
        racers[1].CurrentLap = 1;
        racers[1].trackPointInfo.distance = 500f;
        racers[2].CurrentLap = 2;
        racers[2].trackPointInfo.distance = 300f;
        EngineHost.Step(10);
        racers[3].FinishedRace = true;
        EngineHost.Step(10);
        racers[4].FinishedRace = true;
        EngineHost.Step(10);

        Utility.Sort(racers, racers[0]);
        Assert.Equal(new[] { "R3", "R4", "R2", "R0", "R1" }, racers.Select(r => r.name));
        Assert.Equal(0.2f, racers[0].RaceTime, 3);
    }

    [Fact]
    public void PlaceBelowThirdSharesTheOneStarValue()
    {
        RaceController race = StartRace(State.Racing);
        race.Player.PositionInRace = 5;
        race.Player.FinishedRace = true;

        Assert.Equal("5th", race.currentResult.resultString);
        Assert.Equal(0.4f / 3f, race.currentResult.normal, 4);
        Assert.Equal(EventResultType.None, race.currentResult.result);
        Assert.Equal(10, race.currentResult.tier.coins);
    }

    [Fact]
    public void ScoreCountsDistanceGainedAcrossTheLapLine()
    {
        RaceController race = StartRace(State.PreStart);
        ClassicRaceEvent classic = (ClassicRaceEvent)race.currentEvent;
        Track track = Track.Instance;
        race.Player.trackPointInfo = new TrackPointInfo { index = 7, distance = track.trackLength - 1f };
        classic.UpdateEvent();
        int before = classic.GetCurrentScore();

        race.Player.trackPointInfo = new TrackPointInfo { index = 0, distance = 1f };
        classic.UpdateEvent();
        Assert.Equal(before + 4, classic.GetCurrentScore());

        race.Player.CurrentLap = 1;
        race.Player.trackPointInfo.distance = track.trackLength / 2f;
        Assert.Equal(1f / 6f, classic.GetRaceProgress(race.Player), 4);
    }
}
