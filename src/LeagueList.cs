/*
 * League picker that focuses the profile's current league button on menu open, or the default
 * league's button when no league is set. Select records the chosen button's index, leaves
 * colliders enabled only on it and its neighbours, and reports the change to the parent
 * LeagueSelectUIController. Choosing the already selected button confirms through the controller's
 * Select instead. Next and Prev focus the adjacent button.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueList : MonoBehaviour {

    public LeagueButton selected { get; private set; }
    /// <summary>
    /// Index into leagueButtons; hasNext, hasPrev, Next and Prev all step from it.
    /// </summary>
    private int selectedIndex;
    private LeagueSelectUIController controller;

    public List<LeagueButton> leagueButtons;
    public UIScrollView scrollView;

    public bool hasNext {
        get { return this.selectedIndex < this.leagueButtons.Count - 1; }
    }

    public bool hasPrev {
        get { return this.selectedIndex > 0; }
    }

    void Awake() {
        this.controller = NGUITools.FindInParents<LeagueSelectUIController>(this.gameObject);
    }

    void SetDefault() {
        this.selected = null;
        League current = ProfileManager.GetCurrentLeague();
        LeagueButton toFocus = null;
        foreach(LeagueButton button in this.leagueButtons) {
            // Without a current league the first button flagged default wins; otherwise the button
            // whose league equals the current one wins.
            if(current == null && button.league.isDefault) {
                toFocus = button;
                break;
            }
            else if(current != null && button.league == current) {
                toFocus = button;
                break;
            }
        }

        if(toFocus == null) {
            Debug.LogError("No default league found");
        }
        else {
            toFocus.Focus();
        }
    }

    public void Select(LeagueButton button) {
        if(this.selected != button) {
            this.selected = button;
            this.selectedIndex = this.leagueButtons.IndexOf(this.selected);

            for(int i=0; i < this.leagueButtons.Count; i++) {
                // Only buttons within one place are clickable, e.g. index 3 enables 2, 3 and 4; an
                // index of -1 from a button not in the list leaves only button 0 enabled.
                this.leagueButtons[i].collider.enabled = i >= this.selectedIndex - 1 && i <= this.selectedIndex + 1;
            }

            this.controller.OnChange(this.selected.league);
        }
        else {
            this.controller.Select();
        }
    }

    public void Next() {
        if(this.selectedIndex < this.leagueButtons.Count -1) {
            this.leagueButtons[this.selectedIndex + 1].Focus();
        }
    }

    public void Prev() {
        if(this.selectedIndex > 0) {
            this.leagueButtons[this.selectedIndex - 1].Focus();
        }
    }

    public void Refresh() {
        foreach(LeagueButton button in this.leagueButtons) {
            button.Refresh();
        }
    }

    void OnMenuOpen() {
        this.SetDefault();
    }

    void Start() {
    }
}
