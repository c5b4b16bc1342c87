/*
 * Runs races in the test scene and checks the race controller's states, results, scoring,
 * rankings, AI timing, start powerups, control-mode prompt, pause and event toggles. StartRace
 * builds the race through RaceScene.Build, steps frames until the controller reaches the wanted
 * state, within 20000 frames, and then runs one more frame. Some tests set up racers or a
 * RaceState directly instead, and the format test needs only Services. Results are read back
 * through static instances such as HUDController, ControlManager and PlayState, which all tests
 * share.
 */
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
        EngineHost.Step();
        return race;
    }

    [Fact]
    public void RaceRunsFromLoadToFinishedPlayer()
    {
        RaceController race = StartRace(State.PostRace);
        Racer player = race.Player;
        EventResult result = race.currentResult;

        Assert.True(player.FinishedRace);
        // A finished player reads lap 4, and the race holds six racers.
        Assert.Equal(4, player.CurrentLap);
        Assert.Equal(6, race.racers.Count);
        string[] suffixes = { "st", "nd", "rd", "th", "th", "th" };
        // The place indexes the suffix table from 1, so second place gives 2nd.
        Assert.Equal(player.PositionInRace + suffixes[player.PositionInRace - 1], result.resultString);
        // The number of stars is 4 minus the place, floored at 0. First place gives 3 stars, third
        // gives 1, and fourth to sixth give None.
        Assert.Equal((EventResultType)Mathf.Max(0, 4 - player.PositionInRace), result.result);
        Assert.True(result.score > 1000);
        // The leaderboard value is the player's race time, compared to two decimals.
        Assert.Equal(player.RaceTime, result.leaderboardValue, 2);
        Assert.Same(result, PlayState.current.activeEventResult);
        // One race takes one unit of fuel from the plane, leaving 4.
        Assert.Equal(4, FuelManager.GetVehicleFuel(player.config.vehicle));
        int row = race.racers.IndexOf(player);
        // HUD rows follow the order of the racers list, not the racers' places.
        Assert.Equal(player.PositionInRace + "[sup]" + suffixes[player.PositionInRace - 1] + "[/sup]", HUDController.Instance.positionLabels[row].text);
        Assert.Equal(AbstractEvent.FormatTime(player.RaceTime), HUDController.Instance.timeLabels[row].text);

        float time = player.RaceTime;
        // The player's time stays fixed at its finish while the others race on. Once all racers
        // finish, the places are 1 to 6 with none repeated, and every racer is on lap 4.
        EngineHost.StepUntil(() => race.racers.All(r => r.FinishedRace), 5000);
        Assert.Equal(time, player.RaceTime);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, race.racers.Select(r => r.PositionInRace).OrderBy(p => p));
        Assert.All(race.racers, r => Assert.Equal(4, r.CurrentLap));
    }

    [Fact]
    public void RaceEntersEachStateInOrderAndReportsItsResult()
    {
        var states = new System.Collections.Generic.List<State>();
        // The event handler and the console are static and shared, so both are restored in finally
        // even when an assert fails.
        RaceController.RaceStateChangedEventHandler record = (controller, state) => states.Add(state);
        RaceController.OnRaceStateChanged += record;
        var output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            RaceController race = StartRace(State.PostRace);
            Assert.Equal(new[] { State.Loading, State.PreStart, State.Countdown, State.Racing, State.Finished, State.PostRace }, states);
            // The analytics line goes to the console, which is captured here.
            Assert.Contains("Analytics: win Cloud Circuit " + race.currentResult.result, output.ToString());
            // After the race, no device control mode is left active.
            Assert.Equal(ControlMode.None, ControlManager.Instance.deviceControlMode);
        }
        finally
        {
            System.Console.SetOut(console);
            RaceController.OnRaceStateChanged -= record;
        }
    }

    [Fact]
    public void FinishedRacersRankByTimeAheadOfTheOthersByLapThenDistance()
    {
        // The RaceState is created for its start time of 0, from which the racers' times count.
        new RaceState { raceStartTime = 0f };
        var racers = Enumerable.Range(0, 5).Select(i => RaceScene.Root("R" + i).AddComponent<Racer>()).ToList();
        racers[0].CurrentLap = 2;
        racers[0].trackPointInfo.distance = 10f;
        racers[1].CurrentLap = 1;
        racers[1].trackPointInfo.distance = 500f;
        racers[2].CurrentLap = 2;
        racers[2].trackPointInfo.distance = 300f;
        // Racer 3 finishes after 20 steps and racer 4 after 30, and the others never finish.
        EngineHost.Step(10);
        racers[3].FinishedRace = true;
        EngineHost.Step(10);
        racers[4].FinishedRace = true;
        EngineHost.Step(10);

        Utility.Sort(racers, racers[0]);
        // Finished racers come first, in finish order, and the rest sort by lap and then by
        // distance. R2 and R0 share lap 2 and R2 is further on, so R2 comes first, and R1 comes
        // last on lap 1 despite its 500.
        Assert.Equal(new[] { "R3", "R4", "R2", "R0", "R1" }, racers.Select(r => r.name));
        // R3's time stays at its value from finishing after the first 20 steps.
        Assert.Equal(0.2f, racers[0].RaceTime, 3);
    }

    [Fact]
    public void PlaceBelowThirdSharesTheOneStarValue()
    {
        RaceController race = StartRace(State.Racing);
        // Fifth place is set before finishing, so the result is computed for that place.
        race.Player.PositionInRace = 5;
        race.Player.FinishedRace = true;

        Assert.Equal("5th", race.currentResult.resultString);
        // Below third place the score fraction equals the one-star value, yet no star is given and
        // the tier pays 10 coins.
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
        // The player stands 1 m before the end of the lap. The next update puts it 1 m past the
        // start, which is 2 m on across the wrap.
        race.Player.trackPointInfo = new TrackPointInfo { index = 7, distance = track.trackLength - 1f };
        classic.UpdateEvent();
        int before = classic.GetCurrentScore();

        race.Player.trackPointInfo = new TrackPointInfo { index = 0, distance = 1f };
        classic.UpdateEvent();
        // The score rises by 4 for these 2 m, instead of dropping by nearly a track length.
        Assert.Equal(before + 4, classic.GetCurrentScore());

        race.Player.CurrentLap = 1;
        race.Player.trackPointInfo.distance = track.trackLength / 2f;
        // Lap 1 at half the track length gives a progress of one sixth.
        Assert.Equal(1f / 6f, classic.GetRaceProgress(race.Player), 4);
    }

    [Fact]
    public void EventFormatsTimesDistancesAndPlacesAndTellsRecommendedRank()
    {
        Services();
        AbstractEvent race = PlayState.current.activeEvent;
        // 3905.5 s is 65 min 5.5 s, so minutes are not folded into hours and the fraction shows as
        // hundredths. 75.5 s reads as 1:15.50s, and 1234.4 m loses its fraction and gains a
        // separator.
        Assert.Equal("65:05:50", AbstractEvent.FormatTime(3905.5f));
        Assert.Equal("1:15.50s", race.FormatScore(75.5f));
        Assert.Equal("1,234[sup]m[/sup]", AbstractEvent.FormatDistance(1234.4f));

        // Starting the race 3905.5 s before time zero makes the entry's time read as the 3905.5 s
        // above.
        new RaceState { raceStartTime = -3905.5f };
        var entry = new DataClassRacerScoreEntry { racer = RaceScene.Root("Racer").AddComponent<Racer>() };
        Assert.Equal("65:05:50", entry.GetTimeString());
        // 11 to 13 and 111 take th, while 21 to 23 take st, nd and rd, so the suffix follows the
        // last two digits.
        var places = new[] { 1, 2, 3, 4, 11, 12, 13, 21, 22, 23, 111 }.Select(p => { entry.racer.PositionInRace = p; return entry.GetPositionString(); });
        Assert.Equal(new[] { "1[sup]st[/sup]", "2[sup]nd[/sup]", "3[sup]rd[/sup]", "4[sup]th[/sup]", "11[sup]th[/sup]", "12[sup]th[/sup]", "13[sup]th[/sup]", "21[sup]st[/sup]", "22[sup]nd[/sup]", "23[sup]rd[/sup]", "111[sup]th[/sup]" }, places);

        race.recommendedRank = 2;
        Vehicle plane = PlayState.current.activeVehicle;
        Assert.False(race.isRecommendedRank(plane));
        // The plane meets rank 2 only once a speed upgrade level of 1 is stored in PlayerPrefs,
        // under upgrades_ followed by the plane's name and _Speed.
        PlayerPrefs.SetInt("upgrades_" + plane.vehicleName + "_Speed", 1);
        Assert.True(race.isRecommendedRank(plane));
    }

    [Theory]
    [InlineData(7, 3)]
    [InlineData(2, 1)]
    public void AIDecidesEveryThirdOfItsCountInFixedTicks(int aiCount, int frequency)
    {
        RaceController race = RaceScene.Build();
        // aiCount is set before the race reaches Racing, and the frequency and racer count follow
        // from it. 7 gives a frequency of 3 and 6 racers, because at most 5 AI join the player. 2
        // gives a frequency of 1 and 3 racers.
        race.currentEvent.aiCount = aiCount;
        EngineHost.StepUntil(() => race.state == State.Racing, 20000);
        Assert.Equal(frequency, Racer.aiUpdateFrequency);
        Assert.Equal(Mathf.Min(aiCount, 5) + 1, race.racers.Count);

        Racer ai = race.racers.First(r => !r.isPlayer);
        AIControls controls = ai.GetComponent<AIControls>();
        for (int i = 0; i < 6; i++)
        {
            // Throttle is reset before each step, so each tick shows separately whether the AI
            // applied its target, which happens only on ticks divisible by the frequency.
            ai.throttle = 0f;
            controls.targetThrottle = 0.5f;
            EngineHost.Step();
            Assert.Equal(ai.FixedTick % frequency == 0 ? 0.5f : 0f, ai.throttle);
        }
    }

    [Theory]
    [InlineData(150, true)]
    [InlineData(50, false)]
    public void StartPowerupIsPaidWithCoinsAndRefusedWithout(int coins, bool paid)
    {
        RaceController race = StartRace(State.PreStart);
        ProfileManager.coins = coins;
        // Passing false takes the coin route rather than the video route.
        race.GetStartPowerup(false);

        if (paid)
        {
            Assert.True(DialogOpen("POWERUP"));
            Assert.Equal("You got Boost", Dialog.message.text);
            // 200 frames with the dialog open leave the countdown blank, so the start waits for
            // the dialog.
            EngineHost.Step(200);
            Assert.Equal(string.Empty, HUDController.Instance.countdownLabel.text);
            Click(Dialog.button1.GetComponent<ControlButton>());
        }
        else
        {
            Assert.True(DialogOpen("Not enough coins"));
            PressBack();
        }
        Assert.Equal(State.Countdown, race.state);
        // Paying takes 100 coins, so 150 becomes 50. With 50 coins nothing is taken and no powerup
        // is set.
        Assert.Equal(paid ? coins - 100 : coins, ProfileManager.coins);
        Assert.Equal(paid, race.Player.config.powerupAbility != null);
        Assert.True(EngineHost.StepUntil(() => race.state == State.Racing, 500));
    }

    [Fact]
    public void VideoPowerupWithNoVideoOffersCoinsThenEndsTheIntro()
    {
        RaceController race = StartRace(State.PreStart);
        race.GetStartPowerup(true);
        // The video route first shows an untitled Please Wait dialog. With no video, one frame
        // later it becomes Video Unavailable, whose button closes it and moves the race to
        // Countdown.
        Assert.True(DialogOpen(string.Empty));
        Assert.Equal("Please Wait", Dialog.message.text);

        EngineHost.Step();
        Assert.True(DialogOpen("Video Unavailable"));
        Click(Dialog.button1.GetComponent<ControlButton>());
        Assert.False(Dialog.window.activeSelf);
        Assert.Equal(State.Countdown, race.state);
    }

    [Fact]
    public void FirstRaceOnATiltDeviceHoldsTheStartUntilAModeIsPicked()
    {
        // Marking the device as having an accelerometer makes the first race ask for a control
        // mode.
        SystemInfo.supportsAccelerometer = true;
        RaceController race = StartRace(State.PreStart);
        Assert.True(EngineHost.StepUntil(() => DialogOpen("Controls"), 500));
        EngineHost.Step(100);
        // The countdown stays blank while the control dialog is open.
        Assert.Equal(string.Empty, HUDController.Instance.countdownLabel.text);

        // button1 picks Tilt. Two frames later the countdown shows 3, and both the chosen mode and
        // the played flag are saved.
        Click(Dialog.button1.GetComponent<ControlButton>());
        EngineHost.Step(2);
        Assert.Equal("3", HUDController.Instance.countdownLabel.text);
        Assert.Equal(ControlMode.Tilt, OptionsManager.GetControlMode());
        Assert.True(ProfileManager.hasPlayedRace);
        Assert.True(EngineHost.StepUntil(() => race.state == State.Racing, 500));
        EngineHost.Step();
        Assert.True(HUDController.Instance.tiltControls.activeSelf);
        Assert.Equal(ControlMode.Tilt, ControlManager.Instance.deviceControlMode);
    }

    [Fact]
    public void PauseResumesAndQuitReturnsToTheTitleWithAQuitResult()
    {
        bool titleLoaded = false;
        EngineHost.RegisterScene(TitleUI.sceneName, () => titleLoaded = true);
        RaceController race = StartRace(State.Racing);
        Transform pauseMenu = GlobalUI.Instance.pauseMenu.GetComponent<MenuTweenBinding>().tween.transform;

        // An application pause pauses the race, opens the pause menu, stops time and mutes music,
        // and the menu's first button undoes all of it.
        EngineHost.ApplicationPause(true);
        Assert.True(race.IsPaused && GlobalUI.isOpen);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioManager.Instance.music.mute);
        Click(pauseMenu.GetChild(0).GetComponent<ControlButton>());
        Assert.False(race.IsPaused || GlobalUI.isOpen);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioManager.Instance.music.mute);

        race.PauseRace();
        // The pause menu's second button asks to quit. Yes loads the title with a quit result of
        // no stars, and time runs again.
        Click(pauseMenu.GetChild(1).GetComponent<ControlButton>());
        Assert.True(DialogOpen("Quit Race"));
        Click(Dialog.button2.GetComponent<ControlButton>());
        EngineHost.Step();
        Assert.True(titleLoaded);
        Assert.True(PlayState.current.activeEventResult.wasQuit);
        Assert.Equal(EventResultType.None, PlayState.current.activeEventResult.result);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ToggleShowsBetweenItsStatesForItsEventTypesOnly()
    {
        RaceScene.Build();
        // The track's first toggle is hidden at first, shows in Countdown, and hides again once
        // Racing begins. The added toggle is limited to time trials, so it stays hidden in this
        // race.
        RaceEventToggle banner = Track.Instance.toggles[0];
        RaceEventToggle timeTrialOnly = RaceScene.Root("Time Trial Banner").AddComponent<RaceEventToggle>();
        timeTrialOnly.eventMask = RaceEventType.TimeTrial;
        timeTrialOnly.showState = RaceController.RaceControllerState.Countdown;
        Track.Instance.toggles.Add(timeTrialOnly);

        EngineHost.Step(2);
        Assert.False(banner.gameObject.activeSelf);
        Assert.True(EngineHost.StepUntil(() => banner.gameObject.activeSelf, 1000));
        Assert.Equal(State.Countdown, RaceController.Instance.state);
        Assert.True(EngineHost.StepUntil(() => !banner.gameObject.activeSelf, 1000));
        Assert.Equal(State.Racing, RaceController.Instance.state);
        Assert.False(timeTrialOnly.gameObject.activeSelf);
    }
}
