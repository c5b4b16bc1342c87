using UnityEngine;

/// <summary>
/// A race track: the scene that holds it.
/// </summary>
public class TrackSettings : ScriptableObject
{
    public string sceneName;
}
