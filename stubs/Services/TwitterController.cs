// Stand-in for the game's Twitter sharing: no one is signed in here, so a post fails through the
// game's own Failed dialog.
public class TwitterController
{
    public static TwitterController Instance = new TwitterController();

    public void PostRacePost(AbstractEvent leagueEvent, string text)
    {
        Dialogs.TwitterFailed();
    }
}
