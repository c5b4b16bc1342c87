using UnityEngine;

/// <summary>
/// The league-select menu: shows the league in focus, and enters the one picked by opening its
/// events.
/// </summary>
public class LeagueSelectUIController : MonoBehaviour
{
    public UILabel leagueName;
    public UIMenuController eventMenu;

    public void OnChange(League league)
    {
        PlayState.current.activeLeague = league;
        this.leagueName.text = ServiceManager.Localise(league.name);
    }

    public void Select()
    {
        ProfileManager.SetCurrentLeague(PlayState.current.activeLeague);
        TitleUI.Instance.OpenMenu(this.eventMenu);
    }
}
