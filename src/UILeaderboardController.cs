using UnityEngine;

/// <summary>
/// Shows the event's leaderboard entries when the player is signed in to the leaderboard service.
/// </summary>
public class UILeaderboardController : MonoBehaviour
{
    public Transform entries;

    public static UILeaderboardController Instance { get; private set; }

    public bool isSupported
    {
        get { return LeaderboardController.Instance.isSignedIn; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void Clear()
    {
        foreach (Transform entry in this.entries)
        {
            Destroy(entry.gameObject);
        }
    }
}
