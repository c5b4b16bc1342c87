using UnityEngine;

/// <summary>
/// A powerup a racer can carry.
/// </summary>
public class AbilityConfig : ScriptableObject
{
    public string id;
}
