/*
 * Runs the end-of-event results panel. When the menu opens, it passes the event's result to
 * ServiceManager.Apply, then plays a star reveal, a counting coin reward and finally the share and
 * continue buttons. LoadEventData reads PlayState.current's active result and the previously
 * stored result, and Apply returns the start and end coin totals that the coin count animates
 * between. Start caches the stars' Animation components and the leaderboard controller, which
 * OnMenuOpen and OnMenuClose use, so Start must have run first. Closing rewinds and hides
 * everything so the next open starts blank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventOverUIController : MonoBehaviour {
    EventResult eventResult;
    /// <summary>
    /// The stored result from the profile, or None when nothing is recorded yet.
    /// </summary>
    EventResultType prevResult;
    public GameObject[] stars;
    public TweenToggle toggle;
    public UILabel eventLabel;
    public UILabel coinLabel;
    public ControlNumberLabel currencyLabel;
    public TweenToggle continueButtonToggle;
    public TweenToggle restartButtonToggle;
    public TweenToggle cameraButtonToggle;
    public TweenToggle facebookButtonToggle;
    public TweenToggle twitterButtonToggle;
    public ParticleSystem coinParticles;

    bool isNewHighscore;
    /// <summary>
    /// Coin totals from ServiceManager.Apply; the coin counter animates from startCoins to
    /// endCoins.
    /// </summary>
    int startCoins;
    int endCoins;

    List<Animation> starAnimationComponents;

    UILeaderboardController uiLeaderboard;
    bool showLeaderboard;

	public void PostFacebook()
	{
        // The score text comes from the event's own FormatScore applied to the leaderboard value.
        var text = PlayState.current.activeEventResult.leagueEvent.FormatScore(PlayState.current.activeEventResult.leaderboardValue);
        FacebookController.Instance.PostRacePost(PlayState.current.activeEventResult.leagueEvent, text);
	}

	public void PostTwitter()
	{
        var text = PlayState.current.activeEventResult.leagueEvent.FormatScore(PlayState.current.activeEventResult.leaderboardValue);
        TwitterController.Instance.PostRacePost(PlayState.current.activeEventResult.leagueEvent, text);
	}

	void LoadEventData()
    {
        this.eventResult = PlayState.current.activeEventResult;
        // Read before Apply and passed in as the prior result; a missing entry becomes
        // EventResultType.None.
        var prevResult = ProfileManager.GetEventResult(PlayState.current.activeLeague, PlayState.current.activeEvent);
        this.prevResult = prevResult.HasValue ? prevResult.Value : EventResultType.None;
        ServiceManager.Apply(this.eventResult, this.prevResult, out this.isNewHighscore, out this.startCoins, out this.endCoins);
    }

    void OnMenuOpen()
    {
        // HUDController.Instance may be null, so it is checked before hiding.
        if (HUDController.Instance != null)
            HUDController.Instance.HideHUDElements();
       
        StartCoroutine(Animate());

        this.uiLeaderboard.Clear();

    }

    void OnMenuClose()
    {
        this.uiLeaderboard.Clear();
        this.ResetAnimations();
    }

    void ResetAnimations()
    {
        continueButtonToggle.Hide(true);
        restartButtonToggle.Hide(true);
        cameraButtonToggle.Hide(true);
        facebookButtonToggle.Hide(true);
        twitterButtonToggle.Hide(true);
        coinParticles.Stop();
        eventLabel.gameObject.SetActive(false);
        foreach (var star in starAnimationComponents)
        {
            star.Rewind();
        }
        foreach (var star in stars)
        {
            star.SetActive(false);

        }
        toggle.Hide(true);
    }

    void Start() {
        starAnimationComponents = new List<Animation>();
        foreach (var star in stars)
        {
            // A deep search collects Animation components anywhere under each star, not only on
            // the star itself.
            starAnimationComponents.AddRange(star.transform.FindComponents<Animation>(AMExtensions.SearchMode.Deep));
        }

        this.uiLeaderboard = UILeaderboardController.Instance;

    }

    IEnumerator Animate()
    {
        // Rewinding and hiding the stars and the label on each run means a reopened panel starts
        // with no stars shown.
        foreach (var star in starAnimationComponents)
            star.Rewind();

        foreach (var star in stars)
            star.SetActive(false);

        eventLabel.gameObject.SetActive(false);

        // The result is loaded and applied on every open, so the coin totals reflect the current
        // event.
        this.LoadEventData();

        if (this.uiLeaderboard.isSupported)
            this.showLeaderboard = true;
        
        else Debug.Log(" !!!!!!!!!! Leaderboard Controller = " + this.uiLeaderboard.isSupported);


        cameraButtonToggle.Show(false);
        // The counter starts at the pre-reward total so that ShowCoinReward counts up from it.
        currencyLabel.value = startCoins;

        yield return new WaitForSeconds(0.5f);

        // Each yield return StartCoroutine waits for the child to finish, so stars, then coins,
        // then buttons appear in that order.
        yield return StartCoroutine(this.ShowStarReward());

        yield return StartCoroutine(this.ShowCoinReward());

        // The share buttons appear only when the event earned at least one star.
        if (eventResult.result != EventResultType.None)
        {
            twitterButtonToggle.Show(false);
            facebookButtonToggle.Show(false);
        }


        continueButtonToggle.Show(false);
    }



    IEnumerator ShowLeaderboard() { yield return null; }

    IEnumerator ShowStarReward()
    {


        Debug.Log("Showing Star Reward");

        // show event message
        eventLabel.text = eventResult.resultString;
        coinLabel.text = eventResult.tier.coins.ToString();

        eventLabel.gameObject.SetActive(true);
        coinLabel.gameObject.SetActive(false);

        // Polls each frame until the tween's completion callback sets the flag.
        var toggleComplete = false;

        toggle.Show(() => { toggleComplete = true; });

        while (!toggleComplete)
            yield return null;

        // One star lights only the middle slot (index 1), two stars light the outer slots 0 and 2,
        // and three light all of them, each 0.25 s apart. None reports a lost level and requests
        // "race_lost" content.
        switch (eventResult.result)
        {
            case EventResultType.None:
                UpsightController.Instance.EndedLevel(false);
                UpsightController.Instance.RequestContent("race_lost");
                break;
            case EventResultType.OneStar:

                stars[1].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                UpsightController.Instance.EndedLevel(true);
                UpsightController.Instance.RequestContent("race_won");
                break;
            case EventResultType.TwoStar:

                stars[0].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                stars[2].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                UpsightController.Instance.EndedLevel(true);
                UpsightController.Instance.RequestContent("race_won");
                break;
            case EventResultType.ThreeStar:

                stars[0].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                stars[1].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                stars[2].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                UpsightController.Instance.EndedLevel(true);
                UpsightController.Instance.RequestContent("race_won");
                break;
        }
    

        yield return new WaitForSeconds(1.0f);

        toggleComplete = false;
        toggle.Hide(() => { toggleComplete = true; });

        while (!toggleComplete)
            yield return null;

        eventLabel.gameObject.SetActive(false);
    }

	IEnumerator ShowCoinReward()
    {
		Debug.Log("Showing Coin Reward");
        coinLabel.gameObject.SetActive(true);

        var toggleComplete = false;
        toggle.Show(() => { toggleComplete = true; });

        while (!toggleComplete)
            yield return null;

		Debug.Log("Showing Coin Particles");
        // run animation to add coins
        coinParticles.emissionRate = eventResult.tier.coins * 0.5f;
		coinParticles.Play();

        var fromCurrency = startCoins;
        var toCurrency = endCoins;

        var currCoins = startCoins;

        var duration = 3.0f;
        var endTime = Time.time + duration;

        var coinSoundWaitMin = 0.05f;
        var coinSoundWaitMax = 0.15f;
        // This starts at 0, so the first frame always plays a coin sound; later sounds follow at
        // random gaps of 0.05 to 0.15 s.
        var nextCoinWait = 0.0f;

        while (Time.time < endTime)
        {
            if (nextCoinWait < Time.time)
            {
                nextCoinWait = Time.time + PlayState.current.RandomRange(coinSoundWaitMin, coinSoundWaitMax);
                AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_coin_collect);
            }
            // t falls from 1 to 0 over the 3 s, so 1 - t is the progress. Counting from 100 to 160
            // coins, 1.5 s in gives t = 0.5 and a shown value of 130, floored.
            var t = (endTime - Time.time) / duration;
            currCoins = Mathf.FloorToInt(Mathf.Lerp(fromCurrency, toCurrency, 1.0f - t));
            currencyLabel.value = currCoins;
            yield return null;
        }

        // The loop ends before progress reaches 1, so the final total is set explicitly.
        currencyLabel.value = endCoins;

    }

	/// <summary>
	/// The action, start and back inputs all lead to Continue.
	/// </summary>
	void OnPressAction() { OnClick_Continue(); }

	void OnPressStart() { OnClick_Continue(); }

	void OnClickBack() { OnClick_Continue(); }

    public void OnClick_DoubleScore()
    {
		MyFyberManager.instance.PlayVideo(null);
    }

    public void OnClick_Continue()
    {
        // The work runs after the fade-out: go back, log leaving the event, then pass the race's
        // result to TitleUI if a RaceController still exists. Unity's bool check also treats a
        // destroyed controller as absent.
        GlobalUI.FadeOut(() =>
                         {
                             GlobalUI.Back(true);

                             AnalyticsController.Instance.LeaveEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
                             var raceController = RaceController.Instance;
                             if (raceController)
                                 TitleUI.ReturnViaEvent(raceController.currentResult);
                         });
    }

    public void OnClick_Restart()
    {
    }

    public void OnChangeCamera()
    {
        // Cycles the post-race camera to its next target.
        RacerCamera.Instance.ShowNextPostRaceTarget();
    }
}
