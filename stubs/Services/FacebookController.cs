// Stand-in for the game's Facebook sharing: no one is signed in here, so a post fails through the
// game's own Failed dialog.
public class FacebookController
{
    public static FacebookController Instance = new FacebookController();

    public void PostRacePost(AbstractEvent leagueEvent, string text)
    {
        Dialogs.FacebookFailed();
    }
}
