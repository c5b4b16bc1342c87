using UnityEngine;

/// <summary>
/// A group of buttons that takes the device's button presses while it has focus; Action presses its
/// selected button.
/// </summary>
public class ControlGroup : MonoBehaviour
{
    public ControlButton defaultControl;

    public static ControlGroup focused { get; private set; }

    public ControlButton selected { get; private set; }

    public void Focus()
    {
        focused = this;
    }

    /// <summary>
    /// Drops the group's selection, and its focus when it has it.
    /// </summary>
    public void Discard()
    {
        this.selected = null;
        if (focused == this)
        {
            focused = null;
        }
    }

    public void SetDefaultControl()
    {
        this.defaultControl.Select();
    }

    public void Select(ControlButton button)
    {
        this.selected = button;
    }

    void OnPressAction()
    {
        if (this.selected != null)
        {
            this.selected.SendMessage("OnClick");
        }
    }
}
