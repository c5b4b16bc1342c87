using UnityEngine;

/// <summary>
/// Root of the title menus; it loads an event's track and brings the player back with the result.
/// </summary>
public class TitleUI : UIMenuRoot
{
    public const string sceneName = "Title";

    public static TitleUI Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public static void LoadEvent()
    {
        Application.LoadLevel(PlayState.current.activeEvent.track.sceneName);
    }

    public static void ReturnViaEvent(EventResult result)
    {
        PlayState.current.activeEventResult = result;
        Application.LoadLevel(sceneName);
    }

    public static void Back()
    {
        Instance.CloseTop(false);
    }
}
