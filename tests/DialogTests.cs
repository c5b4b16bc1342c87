/*
 * Checks the game's dialog helpers against the shared dialog window and the Android back-button
 * handler list. Each test opens a dialog through a Dialogs helper. It then drives the dialog as a
 * player would, pressing a button through Press or the back key through PressBack, and reads the
 * window, its labels and the handler list. The constructor runs Services before every test.
 * Several tests open a second dialog after closing the first, so they rely on each dialog dropping
 * its own back handler when it closes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest
{
    public DialogTests()
    {
        Services();
    }

    static void Press(GameObject button)
    {
        Click(button.GetComponent<ControlButton>());
    }

    static List<System.Action> BackHandlers
    {
        // This is the controller's live list, so clearing it through this property empties the
        // real handler list.
        get { return AndroidBackButtonController.Instance.onBackPressed; }
    }

    [Fact]
    public void InfoDialogClosesByOkOrByTheBackButton()
    {
        Dialogs.PurchaseFailed();
        Assert.True(DialogOpen("Purchasing Failed"));
        Assert.Equal("Tail Drift could not complete your purchase.", Dialog.message.text);
        Assert.Equal("Ok", Dialog.button1Label.text);
        Assert.False(Dialog.button2.activeSelf);
        Press(Dialog.button1);
        Assert.False(Dialog.window.activeSelf);

        Dialogs.InternetUnavailable();
        PressBack();
        Assert.False(Dialog.window.activeSelf);
    }

    [Fact]
    public void DialogClosedByItsButtonLeavesNoBackHandler()
    {
        int powerups = 0;
        // The powerup dialog is closed by its button. If it left a back handler behind, the later
        // back press could reach it instead of the coins dialog, and the counts below would
        // differ.
        Dialogs.YouGotAPowerUp(() => powerups++, "Boost");
        Press(Dialog.button1);
        var answers = new List<bool>();
        Dialogs.NotEnoughCoins(answers.Add);
        PressBack();
        Assert.Equal(1, powerups);
        Assert.Equal(new[] { false }, answers);
        Assert.Empty(BackHandlers);
    }

    [Fact]
    public void ConfirmationsRunTheCallbackOfTheButtonPressed()
    {
        var answers = new List<bool>();
        // button1 is No and button2 is Yes, so No, then Yes, then back give false, true and false.
        Dialogs.RefuelWithCoins(PlayState.current.activeVehicle, answers.Add);
        Assert.Equal("No", Dialog.button1Label.text);
        Assert.Equal("Yes", Dialog.button2Label.text);
        Press(Dialog.button1);
        Dialogs.RefuelWithCoins(PlayState.current.activeVehicle, answers.Add);
        Press(Dialog.button2);
        Dialogs.NotEnoughCoins(answers.Add);
        PressBack();
        Assert.Equal(new[] { false, true, false }, answers);
        Assert.False(Dialog.window.activeSelf);

        string pressed = null;
        // Here the first action runs on button2 and the second on button1.
        Dialogs.WatchVidForBoost(() => pressed = "watch", () => pressed = "don't");
        Press(Dialog.button2);
        Assert.Equal("watch", pressed);
        Dialogs.WatchVidForBoost(() => pressed = "watch", () => pressed = "don't");
        Press(Dialog.button1);
        Assert.Equal("don't", pressed);

        // Clearing the live list first means the final Empty check depends only on the quit
        // dialog's own handler.
        BackHandlers.Clear();
        Dialogs.ConfirmQuit(() => pressed = "quit");
        Press(Dialog.button2);
        Assert.Equal("quit", pressed);
        Assert.False(Dialog.window.activeSelf);
        Assert.Empty(BackHandlers);
    }

    [Fact]
    public void WaitDialogsHaveNoButtonsAndPleaseWaitCallsBackAfterItsDelay()
    {
        Dialogs.PurchasingWait();
        Assert.True(DialogOpen("Purchasing"));
        Assert.False(Dialog.button1.activeSelf || Dialog.button2.activeSelf);

        bool called = false;
        Dialogs.PleaseWait(1f, () => called = true);
        Assert.Equal("Please Wait", Dialog.message.text);
        // 0.9 s falls short of the 1 s delay, and the next 0.2 s crosses it. The window is still
        // open afterwards, so the callback does not close it.
        Step(0.9f);
        Assert.False(called);
        Step(0.2f);
        Assert.True(called);
        Assert.True(Dialog.window.activeSelf);
    }

    [Fact]
    public void CheckInternetShowsInternetNotAvailableWithNoNetwork()
    {
        // Reachability is at its test default, for which CheckInternet returns false and shows a
        // dialog. Dismiss closes that dialog, so the last check sees only the reachable case.
        Assert.False(Dialogs.CheckInternet());
        Assert.True(DialogOpen("Internet Not Available"));
        DialogManager.Dismiss();

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(Dialogs.CheckInternet());
        Assert.False(Dialog.window.activeSelf);
    }

    [Fact]
    public void RatingRequestUsesTheNativeDialogWhichClosesItself()
    {
        bool? review = null;
        Dialogs.RatingRequest(b => review = b);
        Assert.True(Dialog.isNative);
        Assert.Equal("Enjoying the game? Please give us a review.", Dialog.message.text);
        // On the native dialog, button2 answers true, and the dialog closes and drops its back
        // handler by itself.
        Press(Dialog.button2);
        Assert.True(review);
        Assert.False(Dialog.window.activeSelf);
        Assert.Empty(BackHandlers);
    }
}
