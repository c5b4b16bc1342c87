/*
 * Exercises the title menus and the PlayMaker actions tied to them, and each test builds its own
 * scene objects through RaceScene helpers. The league test fills the league list, steps through
 * it, and checks which league buttons take clicks and which league the profile keeps. The other
 * tests check when a closing menu is freed and how focus actions move selection between control
 * groups. The last test checks that the plane-select input block holds back keyboard presses until
 * its state is left.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void LeagueListFocusesTheProfileLeagueAndKeepsItsNeighboursClickable()
    {
        GameSettings settings = Services();
        // These adds put League 1 to League 4 after the one league Services already holds, which
        // gives the five buttons below, with League 2 at index 2.
        for (int i = 1; i < 5; i++)
        {
            settings.leagues.Add(RaceScene.Asset<League>("League " + i));
        }
        GameObject root = RaceScene.Root("Title");
        TitleUI title = root.AddComponent<TitleUI>();
        UIMenuController menu = RaceScene.Menu("League Select", root.transform);
        LeagueSelectUIController select = menu.gameObject.AddComponent<LeagueSelectUIController>();
        select.leagueName = RaceScene.Add<UILabel>("Name", menu.transform);
        select.eventMenu = RaceScene.Menu("Events", root.transform);
        LeagueList list = menu.gameObject.AddComponent<LeagueList>();
        list.leagueButtons = settings.leagues.Select(league =>
        {
            LeagueButton button = RaceScene.Add<LeagueButton>(league.name, list.transform);
            button.league = league;
            button.gameObject.AddComponent<Collider>();
            button.label = button.gameObject.AddComponent<UILabel>();
            return button;
        }).ToList();
        root.SetActive(true);
        // This reads each button's collider, so true marks the buttons a player can click.
        bool[] Clickable() => list.leagueButtons.Select(b => b.collider.enabled).ToArray();

        title.OpenMenu(menu);
        Assert.Same(settings.leagues[0], list.selected.league);
        // Only the selected league and its neighbours take clicks. Index 0 has one neighbour, and
        // index 2, reached after two Next calls, has indices 1 and 3.
        Assert.Equal(new[] { true, true, false, false, false }, Clickable());
        list.Next();
        list.Next();
        Assert.Equal(new[] { false, true, true, true, false }, Clickable());
        Assert.Equal("League 2", select.leagueName.text);
        // Moving through the list also sets the league being played.
        Assert.Same(settings.leagues[2], PlayState.current.activeLeague);

        // Focus stores the selection in the profile, and the reopened list starts from that stored
        // league.
        list.selected.Focus();
        Assert.Same(settings.leagues[2], ProfileManager.GetCurrentLeague());
        title.CloseTop(true);
        title.CloseTop(true);
        title.OpenMenu(menu);
        Assert.Same(settings.leagues[2], list.selected.league);
        // Prev moves to index 1, which has leagues on both sides among the five, so hasPrev and
        // hasNext both hold.
        list.Prev();
        list.Refresh();
        Assert.Equal("League 1", list.selected.label.text);
        Assert.True(list.hasPrev && list.hasNext);
    }

    [Fact]
    public void MenuIsFreedOnlyOnceItsHideTweenHasEnded()
    {
        GameObject root = RaceScene.Root("Title");
        TitleUI title = root.AddComponent<TitleUI>();
        UIMenuController menu = RaceScene.Menu("Menu", root.transform);
        TweenToggle tween = menu.GetComponent<MenuTweenBinding>().tween;
        root.SetActive(true);

        title.OpenMenu(menu);
        // 0.3 s is enough for the show tween to finish.
        Step(0.3f);
        Assert.True(tween.isShown && !tween.isTweening);
        // CloseTop(false) plays the hide tween. After 0.1 s the menu still counts as open, and by
        // 0.3 s it is freed, with its scale at zero and its object inactive.
        title.CloseTop(false);
        Step(0.1f);
        Assert.True(title.hasOpenMenu);
        Step(0.2f);
        Assert.False(title.hasOpenMenu);
        Assert.Equal(Vector3.zero, tween.transform.localScale);
        Assert.False(tween.gameObject.activeSelf);

        // Reopening a freed menu reactivates its object and shows it again.
        title.OpenMenu(menu);
        Assert.True(tween.gameObject.activeSelf && tween.isShown);
    }

    [Fact]
    public void FocusActionDiscardsThePreviousGroupButNeverItself()
    {
        GameObject root = RaceScene.Root("Groups");
        ControlGroup first = RaceScene.Add<ControlGroup>("First", root.transform);
        ControlGroup second = RaceScene.Add<ControlGroup>("Second", root.transform);
        first.defaultControl = RaceScene.Add<ControlButton>("Default", first.transform);
        ControlButton other = RaceScene.Add<ControlButton>("Other", first.transform);
        UIModeToggle mode = RaceScene.Add<UIModeToggle>("Tilt", root.transform);
        mode.selectedMark = new GameObject("Mark");
        root.SetActive(true);

        var focusFirst = new ControlGroupFocusAction { group = first, discardPreviousFocus = true, setDefaultControl = true };
        // With setDefaultControl set, the group selects its default control.
        focusFirst.OnEnter();
        Assert.Same(first.defaultControl, first.selected);
        other.Select();
        focusFirst.setDefaultControl = false;
        // Entering again without that flag keeps the manual choice. The discard flag did not clear
        // the group being focused, only a previous one.
        focusFirst.OnEnter();
        Assert.Same(other, first.selected);
        Assert.True(focusFirst.Finished);

        // Focusing another group with discardPreviousFocus set clears the first group's selection.
        new ControlGroupFocusAction { group = second, discardPreviousFocus = true }.OnEnter();
        Assert.Same(second, ControlGroup.focused);
        Assert.Null(first.selected);

        new ControlGroupResetDefaultAction { group = first }.OnEnter();
        Assert.Same(first.defaultControl, first.selected);
        new ModeToggleSelectedAction { toggle = mode, selected = false }.OnEnter();
        Assert.False(mode.selectedMark.activeSelf);
    }

    [Fact]
    public void BlockInputActionBlocksInputUntilItsStateIsLeft()
    {
        Services();
        PlaneSelectController controller = RaceScene.Add<PlaneSelectController>("Plane Select", null);
        ControlGroup group = RaceScene.Add<ControlGroup>("Group", null);
        // Return on the focused group clicks this button, which sends OnClick_Button1 to the
        // dialog and so runs the dialog's Ok callback.
        group.defaultControl = RaceScene.Button("Ok", group.transform, Dialog.gameObject, "OnClick_Button1");
        group.SetDefaultControl();
        group.Focus();
        int presses = 0;
        DialogManager.Open("Title", "Message", "Ok", () => presses++, false);
        FsmStateAction block = new PlaneSelectBlockInput();

        // While the action's state is entered, the controller flag is set and global input is off,
        // so the key press does nothing.
        block.OnEnter();
        Assert.True(controller.blockInput);
        Assert.False(ControlManager.AllowInput);
        EngineHost.PressKey(KeyCode.Return);
        EngineHost.Step();
        Assert.Equal(0, presses);

        // Leaving the state restores both, and the same key now counts one press.
        block.OnExit();
        Assert.False(controller.blockInput);
        Assert.True(ControlManager.AllowInput);
        EngineHost.PressKey(KeyCode.Return);
        EngineHost.Step();
        Assert.Equal(1, presses);
    }
}
