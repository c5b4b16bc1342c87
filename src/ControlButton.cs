using UnityEngine;

/// <summary>
/// A button of a control group: a click sends its message to its target.
/// </summary>
public class ControlButton : MonoBehaviour
{
    public GameObject target;
    public string message;

    public void Select()
    {
        NGUITools.FindInParents<ControlGroup>(this.gameObject).Select(this);
    }

    void OnClick()
    {
        this.target.SendMessage(this.message);
    }
}
