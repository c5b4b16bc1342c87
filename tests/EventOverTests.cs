/*
 * Checks the end-of-event screen, which counts up a race's coin reward, lights stars and offers
 * sharing. Some tests run a whole race through RaceScene.Build and step until the screen has
 * finished counting. Others load only the HUD through Hud and open the screen on a made-up result
 * through Open. Counted is the shared wait condition: the screen exists and its continue button is
 * shown with its tween finished. The stored results and paid coins are read back from
 * ProfileManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventOverTests : SceneTest
{
    static EventOverUIController Screen
    {
        get { return Object.FindObjectOfType<EventOverUIController>(); }
    }

    /// <summary>
    /// This is the signal that the count-up is over, because the tests read balances and stars only
    /// after the continue button has finished showing.
    /// </summary>
    static bool Counted()
    {
        return Screen != null && Screen.continueButtonToggle.isShown && !Screen.continueButtonToggle.isTweening;
    }

    /// <summary>
    /// The HUD scene alone, its end-of-event screen opened on a result of the given stars.
    /// </summary>
    static EventResult Open(EventResultType type)
    {
        AbstractEvent race = PlayState.current.activeEvent;
        // The score fraction is taken from the event's victory tier for the requested type, so the
        // screen grades the result as that many stars. The event and league come from the current
        // play state.
        var result = new EventResult { leagueEvent = race, league = PlayState.current.activeLeague, normal = race.victory.GetTier(type).value, resultString = "x" };
        PlayState.current.activeEventResult = result;
        GlobalUI.Instance.OpenMenu(HUDController.Instance.eventOverMenu);
        Assert.True(EngineHost.StepUntil(Counted, 1000));
        return result;
    }

    static void Hud()
    {
        Services();
        RaceScene.Hud();
        EngineHost.Step();
    }

    [Fact]
    public void RaceWithNoLeaguePickedPaysItsTiersCoins()
    {
        RaceController race = RaceScene.Build();
        // The league is cleared after building, so the result must be saved under a null league,
        // which the last assert reads back.
        PlayState.current.activeLeague = null;
        Assert.True(EngineHost.StepUntil(Counted, 30000));

        Assert.Equal(race.currentResult.tier.coins, ProfileManager.coins);
        Assert.Equal(race.currentResult.result, ProfileManager.GetEventResult(null, race.currentEvent));
    }

    [Fact]
    public void RaceOpensTheScreenWhichCountsTheRewardAndContinuesToTheTitle()
    {
        bool titleLoaded = false;
        EngineHost.RegisterScene(TitleUI.sceneName, () => titleLoaded = true);
        RaceController race = RaceScene.Build();
        ProfileManager.coins = 30;
        Assert.True(EngineHost.StepUntil(() => GlobalUI.isOpen, 20000));
        var shown = new System.Collections.Generic.List<int>();
        // The label's value is recorded on every frame until counting ends, so the list holds the
        // whole count-up.
        Assert.True(EngineHost.StepUntil(() => { shown.Add(Screen.currencyLabel.value); return Counted(); }, 1000));

        EventResult result = race.currentResult;
        int reward = result.tier.coins;
        // The count starts from the old balance of 30, not from zero. More than two distinct
        // values show that it passed through values in between rather than jumping to the total.
        Assert.Equal(30, shown.First(v => v > 0));
        Assert.Equal(30 + reward, Screen.currencyLabel.value);
        Assert.Equal(30 + reward, ProfileManager.coins);
        Assert.True(shown.Distinct().Count() > 2);
        Assert.Equal(result.result, ProfileManager.GetEventResult(result.league, result.leagueEvent));
        // The number of lit stars equals the numeric value of the result.
        Assert.Equal(new[] { 0, 1, 2 }.Count(i => Screen.stars[i].activeSelf), (int)result.result);

        Racer watched = RacerCamera.Instance.target;
        Click(Screen.cameraButtonToggle);
        // The camera button moves the race camera to a different racer.
        Assert.NotSame(watched, RacerCamera.Instance.target);

        Click(Screen.continueButtonToggle);
        Assert.True(EngineHost.StepUntil(() => titleLoaded, 100));
        // Continuing to the title keeps the same result object in the play state.
        Assert.Same(result, PlayState.current.activeEventResult);
    }

    [Theory]
    [InlineData(EventResultType.None, new bool[] { false, false, false })]
    [InlineData(EventResultType.OneStar, new bool[] { false, true, false })]
    [InlineData(EventResultType.TwoStar, new bool[] { true, false, true })]
    [InlineData(EventResultType.ThreeStar, new bool[] { true, true, true })]
    public void StarsLightAndSharingIsOfferedByTheResult(EventResultType type, bool[] stars)
    {
        Hud();
        Open(type);
        Assert.Equal(stars, Screen.stars.Select(s => s.activeSelf));
        // Sharing is offered for any result with a star, and restart is not shown in any of these
        // cases.
        Assert.Equal(type != EventResultType.None, Screen.facebookButtonToggle.isShown);
        Assert.Equal(type != EventResultType.None, Screen.twitterButtonToggle.isShown);
        Assert.False(Screen.restartButtonToggle.isShown);
    }

    [Fact]
    public void RewardIsPaidOnceAndTheResultKeptOnlyWhenItBeatsThePrevious()
    {
        Hud();
        AbstractEvent race = PlayState.current.activeEvent;
        League league = PlayState.current.activeLeague;
        ProfileManager.SetEventResult(league, race, EventResultType.TwoStar);

        Open(EventResultType.OneStar);
        // A hundred more frames after counting must not pay again, so coins stay at 50. The stored
        // two-star result survives the weaker one-star result.
        EngineHost.Step(100);
        Assert.Equal(50, ProfileManager.coins);
        Assert.Equal(EventResultType.TwoStar, ProfileManager.GetEventResult(league, race));

        GlobalUI.Back(true);
        Open(EventResultType.ThreeStar);
        // Coins go from 50 to 250, so the three-star screen pays 200 by itself, and the better
        // result replaces the stored one.
        Assert.Equal(250, ProfileManager.coins);
        Assert.Equal(EventResultType.ThreeStar, ProfileManager.GetEventResult(league, race));
    }

    [Fact]
    public void ShareButtonsFailWhileNotSignedIn()
    {
        Hud();
        Open(EventResultType.ThreeStar);
        // No sign-in has been set up, so each share ends in a failure dialog titled after its
        // service.
        Click(Screen.facebookButtonToggle);
        Assert.True(DialogOpen("Facebook"));
        Assert.Equal("Failed to share to Facebook.", Dialog.message.text);
        Click(Screen.twitterButtonToggle);
        Assert.True(DialogOpen("Twitter"));
        Assert.Equal("Failed to post to Twitter", Dialog.message.text);
    }
}
