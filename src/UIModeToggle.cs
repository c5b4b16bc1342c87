using UnityEngine;

/// <summary>
/// A toggle of a control mode that shows whether it is the selected one.
/// </summary>
public class UIModeToggle : MonoBehaviour
{
    public GameObject selectedMark;

    public void setSelected(bool selected)
    {
        this.selectedMark.SetActive(selected);
    }
}
