using UnityEngine;

/// <summary>
/// The plane-select menu: its root, skins and upgrade panels, each a control group, and the plane
/// model's previews. Its buttons do nothing while its input is blocked.
/// </summary>
public class PlaneSelectController : MonoBehaviour
{
    public bool blockInput;
    public ControlGroup rootPanel;
    public ControlGroup skinsPanel;
    public ControlGroup upgradePanel;
    public PlaneCarrossel carrossel;

    private ControlGroup currentPanel;

    void Awake()
    {
        this.currentPanel = this.rootPanel;
    }

    public void Skins()
    {
        this.ShowPanel(this.skinsPanel);
    }

    public void Upgrade()
    {
        this.ShowPanel(this.upgradePanel);
    }

    public void ClearPreviews()
    {
        if (this.carrossel.model != null)
        {
            this.carrossel.model.ClearPreviews();
        }
    }

    /// <summary>
    /// From a side panel back to the root panel; from the root panel back out of the menu.
    /// </summary>
    public void Back()
    {
        if (this.blockInput)
        {
            return;
        }
        if (this.currentPanel != this.rootPanel)
        {
            this.ShowPanel(this.rootPanel);
        }
        else
        {
            TitleUI.Back();
        }
    }

    void ShowPanel(ControlGroup panel)
    {
        if (this.blockInput)
        {
            return;
        }
        this.currentPanel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        panel.Focus();
        this.currentPanel = panel;
    }
}
