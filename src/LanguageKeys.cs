/// <summary>
/// The localisation keys of the game's names.
/// </summary>
public static class LanguageKeys
{
    /// <summary>
    /// Returns a key only; ServiceManager.Localise turns it into text.
    /// </summary>
    public static string Get(StatType stat)
    {
        switch (stat)
        {
            case StatType.Speed:
                return "stat_speed";
            case StatType.Handling:
                return "stat_handling";
            case StatType.Acceleration:
                return "stat_acceleration";
            // Special and any other stat fall back to this key.
            default:
                return "stat_special";
        }
    }
}
