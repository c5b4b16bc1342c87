/*
 * Runs one race without a player and reports it. A state listener prints each race state with the
 * game time, the scene is built, and frames are stepped until every racer has finished and the
 * end-of-event screen's continue button is fully shown. Exit code 1 means the step limit ran out
 * first. Otherwise places, result, stars, score, leaderboard time and the coin change are printed
 * and 0 is returned.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part for one race. It builds the race scene, steps frames until the
/// end-of-event screen has counted its coins, and prints what the race and the screen show.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // The listener is added before Build, so state changes raised while the scene wakes are
        // printed too.
        RaceController.OnRaceStateChanged += (controller, state) => Console.WriteLine("== Race state: " + state + " at " + Time.time.ToString("0.00") + " s");
        RaceController race = RaceScene.Build();
        // Read before any frame runs, to set beside the count after the race.
        int coinsBefore = ProfileManager.coins;

        bool done = EngineHost.StepUntil(() =>
        {
            var eventOver = UnityEngine.Object.FindObjectOfType<EventOverUIController>();
            return eventOver != null && eventOver.continueButtonToggle.isShown && !eventOver.continueButtonToggle.isTweening
                && race.racers.All(r => r.FinishedRace);
        }, 100000);
        if (!done)
        {
            Console.WriteLine("The race did not reach its result.");
            return 1;
        }

        HUDController hud = HUDController.Instance;
        Console.WriteLine("== Final places");
        for (int i = 0; i < race.racers.Count; i++)
        {
            Console.WriteLine("  " + hud.positionLabels[i].text + "  " + race.racers[i].name + "  " + hud.timeLabels[i].text);
        }
        EventResult result = PlayState.current.activeEventResult;
        Console.WriteLine("== Result: " + result.resultString);
        Console.WriteLine("== Stars: " + result.result + " (" + (int)result.result + ")");
        Console.WriteLine("== Score: " + result.score);
        Console.WriteLine("== Leaderboard time: " + result.leagueEvent.FormatScore(result.leaderboardValue));
        Console.WriteLine("== Coins before: " + coinsBefore + ", after: " + ProfileManager.coins + " (screen shows " + UnityEngine.Object.FindObjectOfType<EventOverUIController>().currencyLabel.text + ")");
        return 0;
    }
}
