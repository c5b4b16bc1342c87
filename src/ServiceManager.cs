using UnityEngine;

/// <summary>
/// Holds the game settings, localises text, hosts coroutines for static code and applies an event's
/// result to the profile.
/// </summary>
public class ServiceManager : MonoBehaviour
{
    public GameSettings settings;

    public static ServiceManager Instance { get; private set; }

    public static GameSettings Settings
    {
        get { return Instance.settings; }
    }

    void Awake()
    {
        Instance = this;
    }

    public static string Localise(string text)
    {
        return Localization.Get(text);
    }

    /// <summary>
    /// Pays the result's coins into the profile and keeps the result when it beats the previous one.
    /// </summary>
    public static void Apply(EventResult result, EventResultType previous, out bool isNewHighscore, out int startCoins, out int endCoins)
    {
        startCoins = ProfileManager.coins;
        ProfileManager.coins = startCoins + result.tier.coins;
        endCoins = ProfileManager.coins;

        isNewHighscore = result.result > previous;
        if (isNewHighscore)
        {
            ProfileManager.SetEventResult(result.league, result.leagueEvent, result.result);
        }
    }
}
