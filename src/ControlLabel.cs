using UnityEngine;

/// <summary>
/// A text shown through its label.
/// </summary>
public class ControlLabel : MonoBehaviour
{
    public UILabel label;

    public string text
    {
        get { return this.label.text; }
        set { this.label.text = value; }
    }
}
