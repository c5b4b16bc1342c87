// Stand-in for the NGUI user-interface plug-in: the widgets, helpers and localisation that the game
// calls. Nothing is drawn; each widget keeps the state that the game sets and a user would see.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public class AnchorPoint
    {
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
    private float sliderValue;
    public UIWidget foregroundWidget;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollView : MonoBehaviour
{
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (var camera in Camera.allCameras)
        {
            if ((camera.cullingMask & (1 << layer)) != 0)
            {
                return camera;
            }
        }
        return null;
    }
}

/// <summary>
/// Reads the game's localisation text, one "key = value" line each; a key missing from it comes back
/// as itself.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> dictionary;

    public static string Get(string key)
    {
        if (dictionary == null)
        {
            dictionary = new Dictionary<string, string>();
            using (var reader = new StreamReader(typeof(Localization).Assembly.GetManifestResourceStream("Localization.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        dictionary[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                }
            }
        }
        string value;
        return dictionary.TryGetValue(key, out value) ? value : key;
    }
}
