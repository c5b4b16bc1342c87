/// <summary>
/// The plane stats that can be upgraded.
/// </summary>
public enum StatType
{
    Speed,
    Handling,
    Acceleration,
    Special
}
