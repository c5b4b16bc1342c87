/*
 * Builds the game's stock dialogs through DialogManager, localising most titles, messages and
 * button labels through ServiceManager before opening them. Most methods create a closing action
 * and register it on AndroidBackButtonController's onBackPressed list. That way the hardware back
 * button does what the negative or only button does, and the same action is passed to that button.
 * On the confirming path, several methods take that action off the list before running the
 * caller's callback, while the closing action itself never removes itself. Delayed work runs as a
 * coroutine hosted on ServiceManager.Instance, because a static class has no MonoBehaviour of its
 * own.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class Dialogs
{
    /// <summary>
    /// Every string passed here is a lookup key for ServiceManager.Localise, so the English text in
    /// the calls below doubles as the key. Formatted messages localise the template first and fill
    /// {0} afterwards, which keeps runtime values out of the key.
    /// </summary>
    static string Loc(string text)
    {
        return ServiceManager.Localise(text);
    }


    public static void RecommendRank(AbstractEvent leagueEvent)
    {
        // The back button and Ok share this one action, so either closes the dialog the same way.
        Action onDismiss = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(onDismiss);
        DialogManager.Open(Loc("Upgrade Recommended"), string.Format(Loc("This event recommends a rank {0} plane. You can upgrade your plane to improve its rank."), leagueEvent.recommendedRank), Loc("Ok"), onDismiss, false);
    }


    /// <summary>
    /// No back-button handler is registered, so only the Tilt or Touch button closes this dialog.
    /// Each button dismisses before running its callback.
    /// </summary>
    public static void SelectInput(Action tilt, Action touch)
    {
        DialogManager.Open(Loc("Controls"), Loc("Select your control method. This can be changed in the pause menu."), Loc("Tilt"), () =>
        {
            DialogManager.Dismiss();
            tilt();
        }, Loc("Touch"), () =>
        {
            DialogManager.Dismiss();
            touch();
        }, false);
    }

    [Obsolete]
    public static void MoreGamesUnavailable()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("More Games"), Loc("There aren't any games available at the moment. Please try again later."), Loc("Ok"), closeableAction, false);
    }


    public static void PurchasingWait()
    {
        // Only a title and message are given: no button or back handler is supplied here, so
        // closing this dialog is left to the caller.
        DialogManager.Open(Loc("Purchasing"), Loc("Please wait"));
    }


    public static void PurchaseFailed()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Purchasing Failed"), Loc("Tail Drift could not complete your purchase."), Loc("Ok"), closeableAction, false);
    }

    
    public static void PleaseWait()
    {
        // The same button-less wait dialog, with an empty title.
        DialogManager.Open(string.Empty, Loc("Please Wait"));
    }


    /// <summary>
    /// Opens the wait dialog and runs callback after delay seconds. The dialog is not dismissed
    /// here, so closing it is left to callback or other code. A null callback is skipped.
    /// </summary>
    public static void PleaseWait(float delay, Action callback)
    {
        PleaseWait();
        Wait(delay, () => 
        {
            if (callback != null)
            {
                callback();
            }
        });
    }


    static void Wait(float delay, Action callback)
    {
        // Coroutines need a MonoBehaviour, so the wait is hosted on ServiceManager.Instance. If
        // that object is destroyed or deactivated before delay elapses, Unity stops the coroutine
        // and callback never runs.
        ServiceManager.Instance.StartCoroutine(doWait(delay, callback));
    }


    static IEnumerator doWait(float delay, Action callback)
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the callback does not
        // fire.
        yield return new WaitForSeconds(delay);

        if (callback != null)
        {
            callback();
        }
    }


    public static void PlaneLockedStat(Vehicle vehicle)
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // The vehicle name is localised by calling ServiceManager.Localise directly, which is the
        // same lookup Loc performs.
        DialogManager.Open(Loc("Locked"), string.Format(Loc("You must purchase the {0} before it can be upgraded."), ServiceManager.Localise(vehicle.vehicleName)), Loc("OK"), closeableAction, false);
    }


    public static void FetchingProductData()
    {
        DialogManager.Open(string.Empty, Loc("Loading"));
    }


    /// <summary>
    /// callback defaults to null. When given, it runs after the dialog is dismissed, whether OK or
    /// the back button was used.
    /// </summary>
    internal static void FetchProductDataFailed(Action callback = null)
    {
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            if(callback != null)
            {
                callback();
            }
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Shop"), Loc("Tail Drift could not load the shop."), Loc("OK"), closeableAction, true);
    }


    public static void RestoringPurchases()
    {
        DialogManager.Open(Loc("Restoring Purchases"), Loc("Please Wait"));
    }


    public static void RestoringPurchasesSuccessful()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Restore Purchases"), Loc("Previous purchases have been restored."), Loc("Ok"), closeableAction, true);
    }


    public static void RestoringPurchasesFailed()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Restore Purchases"), Loc("Tail Drift could not restore purchases at this time."), Loc("Ok"), closeableAction, true);
    }


    public static void ConfirmQuit(Action quit)
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // No and back only dismiss. Yes dismisses, takes the back handler off the list, then calls
        // quit.
        DialogManager.Open(Loc("Quit"), Loc("Are you sure you want to quit?"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            quit();
        }, true);
    }


    public static void PauseMenuRestart(Action restart)
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // Yes takes the back handler off the list and calls restart without calling Dismiss here.
        // No and back only dismiss.
        DialogManager.Open(Loc("Restart Event"), Loc("Are you sure you want to restart the event?"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            restart();
        }, true);
    }

    public static void ReplayRace(Action replay)
    {
        Action closeableAction = () => 
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // Yes unregisters the back handler before dismissing, then calls replay.
        DialogManager.Open(Loc("Replay"), Loc("Do you want to replay this event?"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            DialogManager.Dismiss();
            replay();
        }, true);
    }

    public static void PauseMenuQuit(Action quit)
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // As with restart, Yes unregisters and calls quit without dismissing here, while No and
        // back only dismiss.
        DialogManager.Open(Loc("Quit Race"), Loc("Are you sure you want to quit?"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            quit();
        }, true);
    }


    public static void InternetUnavailable()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Internet Not Available"), Loc("Tail Drift cannot access the internet."), Loc("Ok"), closeableAction, true);
    }


    public static void GameSocialAuthFailed()
    {
        Action closeableAction = () => 
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Google Play Error"), Loc("Tail Drift could not connect to Google Play."), Loc("Ok"), closeableAction, true);
    }


    public static void TwitterFailed()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Twitter"), Loc("Failed to post to Twitter"), Loc("Ok"), closeableAction, false);
    }


    public static void TwitterSuccess()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Twitter"), Loc("Tweet sent!"), Loc("Ok"), closeableAction, false);
    }


    public static void FacebookFailed()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Facebook"), Loc("Failed to share to Facebook."), Loc("Ok"), closeableAction, false);
    }


    public static void FacebookSuccess()
    {
        Action closeableAction = () => { DialogManager.Dismiss(); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Facebook"), Loc("Your post has been shared!"), Loc("Ok"), closeableAction, false);
    }


	public static void GameSocialAuth(Action callback)
    {
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);

        // The button order is reversed from the confirm dialogs. Yes comes first and runs callback
        // after dismissing and unregistering. No comes second and shares the back action, which
        // only dismisses.
        DialogManager.Open(Loc("Google Play"), Loc("You are not authenticated with Google Play, would you like to authenticate now?"), 
            Loc("Yes"), ()=> 
                {
                DialogManager.Dismiss();
                AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
                callback();
        }, 
            Loc("No"), closeableAction, false);
    }


	public static bool CheckInternet()
	{
        // Only NotReachable counts as offline; carrier or local-network reachability returns true.
        // When offline it shows the InternetUnavailable dialog and returns false, so a caller can
        // check and warn in one call.
        if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
        {
            InternetUnavailable();
            return false;
        }
        return true;
	}
	

	public static void RefuelWithCoins(Vehicle vehicle, Action<bool> callback)
	{
        // No and back dismiss and give callback(false). Yes dismisses, unregisters the back
        // handler and gives callback(true). refuelPrice.value fills {0}.
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback(false);
        };
		AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Refuel"), string.Format(Loc("Not enough fuel to race. Would you like to refuel for {0} coins?"), vehicle.refuelPrice.value), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            callback(true);
        }, false);
	}
    
    /// <summary>
    /// The first button, No, calls callbackDont, and the second, Yes, calls callbackWatch.
    /// </summary>
    public static void WatchVidForBoost(Action callbackWatch, Action callbackDont)
    {
        // No back handler is registered for this dialog, so only its two buttons close it.
        DialogManager.Open(Loc("FREE POWERUP?"), Loc("Do you want to watch a video for a free boost?"), Loc("No"), () =>
        {
            DialogManager.Dismiss();
            callbackDont();
        }, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            callbackWatch();
        }, false);
    }
    
    public static void YouGotAPowerUp(Action callback, string powerupWon)
    {
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // powerupWon is appended before lookup, so the whole phrase including the powerup name is
        // the localisation key.
        DialogManager.Open(Loc("POWERUP"), Loc("You got " + powerupWon), Loc("Close"), closeableAction, false);
    }

	public static void RefuelWithAds(int fuelReward, Action<bool> callback)
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback(false);
        };
		AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // Same pattern as RefuelWithCoins, with fuelReward filling {0}: false from No or back,
        // true from Yes.
        DialogManager.Open(Loc("Refuel"), string.Format(Loc("Not enough fuel to race. Watch a video for {0} fuel?"), fuelReward), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            callback(true);
        }, false);
	}


	public static void CouldNotFindVideo(Action callback, Action buyWithCoins)
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // Title and message are passed as the keys "VideoAdError" and "CouldNotFindVideo". No and
        // back dismiss and run callback. Yes dismisses and runs buyWithCoins if given, without
        // calling callback or unregistering the back handler.
        DialogManager.Open(Loc("VideoAdError"), Loc("CouldNotFindVideo"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            if (buyWithCoins != null)
            {
                buyWithCoins();	
            } 
        }, false);
	}


	public static void VideoConnectionFaiulre(Action callback)
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
		// Title and message skip Loc, so they show as written in every language; only the Close
		// label is localised.
		DialogManager.Open("Video playback failed?", "video played but it failed", Loc("Close"), closeableAction, false);
	}


	public static void NotEnoughCoins(Action<bool> callback)
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
            callback(false);
        };
		AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // false from No or back, true from Yes after dismissing and unregistering the back
        // handler.
        DialogManager.Open(Loc("Not enough coins"), Loc("You don't have enough coins. Would you like to purchase more?"), Loc("No"), closeableAction, Loc("Yes"), () =>
        {
            DialogManager.Dismiss();
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            callback(true);
        }, false);
	}


	public static void VehiclePurchase(Vehicle vehicle, Action<bool> purchase)
	{
        // Neither button nor back calls Dismiss here. purchase receives false from Cancel or back
        // and true from Buy, and closing the dialog is left to it.
        Action closeableAction = () => { purchase(false); };
		AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Buy"), string.Format(Loc("Do you want to buy the {0}?"), Loc(vehicle.vehicleName)), Loc("Cancel"), closeableAction, Loc("Buy"), () =>
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            purchase(true);
        }, false);
	}


	public static void UpgradePurchase(string title, string description, Action<bool> purchase)
	{
        Action closeableAction = () => { purchase(false); };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
		// title and description arrive ready to show and are not localised here; otherwise this
		// behaves as VehiclePurchase does.
		DialogManager.Open(title, description, Loc("Cancel"), closeableAction, Loc("Buy"), () => 
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            purchase(true);
		}, false);
	}


	public static void PurchasePlaneComplete(Vehicle vehicle)
	{
        Action closeableAction = () => 
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // The purchase is reported to UpsightController and its "bought_plane" content is
        // requested before the dialog opens, so both happen even if the dialog is never
        // acknowledged.
        UpsightController.Instance.BoughtPlane();
        UpsightController.Instance.RequestContent("bought_plane");
        DialogManager.Open(Loc("Unlock"), string.Format(Loc("{0} Unlocked!"), Loc(vehicle.vehicleName)), Loc("Ok"), closeableAction, false);
	}


    public static void PurchaseUpgradeComplete(StatType stat)
    {
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        UpsightController.Instance.UpgradedPlane();
        UpsightController.Instance.RequestContent("bought_upgrade");
        // LanguageKeys.Get maps the stat to a key, which Loc then localises into {0}.
        DialogManager.Open(Loc("Upgrade"), string.Format(Loc("{0} Upgrade Unlocked! Plane Rank up!"), Loc(LanguageKeys.Get(stat))), Loc("Ok"), closeableAction, false);
	}


	public static void NotEnoughStarsToUnlock(int starsNeeded, int currentStars)
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // The arguments are in reverse order to the parameters: currentStars fills {0} and
        // starsNeeded fills {1}. For example, starsNeeded 10 and currentStars 4 read "You only
        // have 4 stars and need 10 stars".
        DialogManager.Open(Loc("Unlock"), string.Format(Loc("You only have {0} stars and need {1} stars to unlock this gate. You can get more stars by winning events."), currentStars, starsNeeded), Loc("Ok"), closeableAction, false);
	}


    public static void GateUnlocked()
    {
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Unlock"), Loc("Gate unlocked!"), Loc("Ok"), closeableAction, false);
	}


	public static void GateAlreadyUnlocked()
	{
        Action closeableAction = () =>         
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Unlock"), Loc("You've already unlocked this gate."), Loc("Ok"), closeableAction, false);
	}


	public static void RaceForCoins()
	{
        Action closeableAction = () =>
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        DialogManager.Open(Loc("Not enough coins"), Loc("You need more coins. Compete in events to earn more coins."), Loc("Ok"), closeableAction, false);
	}

		
	public static void PremiumReward(int reward)
	{
        Action closeableAction = () =>         
        {
            DialogManager.Dismiss();
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // reward fills {0} as a plain integer.
        DialogManager.Open(Loc("Free Coins"), string.Format(Loc("Thanks for supporting Tail Drift! Have {0} free coins!"), reward), Loc("Ok"), closeableAction, false);
	}

    
    public static void RatingRequest(Action<bool> callback)
    {
        Action closeableAction = () =>
        {
            callback(false);
        };
        AndroidBackButtonController.Instance.onBackPressed.Add(closeableAction);
        // Uses DialogManager.OpenNative with an unlocalised title and no trailing flag, and
        // neither button calls Dismiss here. Not Now and back give false; Review unregisters the
        // back handler and gives true.
        DialogManager.OpenNative("Tail Drift", Loc("Enjoying the game? Please give us a review."), Loc("Not Now"), closeableAction, Loc("Review"), () =>
        {
            AndroidBackButtonController.Instance.onBackPressed.Remove(closeableAction);
            callback(true);
        });
    }

}
