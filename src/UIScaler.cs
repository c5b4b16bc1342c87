using UnityEngine;

/// <summary>
/// The UI's scale: the screen's height against the height the UI was laid out for.
/// </summary>
public static class UIScaler
{
    public const float referenceHeight = 720f;

    public static float ratio
    {
        get { return Screen.height / referenceHeight; }
    }
}
