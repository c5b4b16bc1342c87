using UnityEngine;

/// <summary>
/// A league in the league list; focusing it selects it there.
/// </summary>
public class LeagueButton : MonoBehaviour
{
    public League league;
    public UILabel label;

    public void Focus()
    {
        NGUITools.FindInParents<LeagueList>(this.gameObject).Select(this);
    }

    public void Refresh()
    {
        this.label.text = ServiceManager.Localise(this.league.name);
    }
}
