using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens menus over one another and closes the top one; a closed menu stays open here until it is
/// released.
/// </summary>
public class UIMenuRoot : MonoBehaviour
{
    private readonly List<UIMenuController> openMenus = new List<UIMenuController>();

    public bool hasOpenMenu
    {
        get { return this.openMenus.Count > 0; }
    }

    public void OpenMenu(UIMenuController menu)
    {
        this.openMenus.Add(menu);
        menu.SendMessage("OnMenuOpen", null, SendMessageOptions.DontRequireReceiver);
    }

    public void CloseTop(bool immediate)
    {
        if (!this.hasOpenMenu)
        {
            return;
        }
        UIMenuController menu = this.openMenus[this.openMenus.Count - 1];
        menu.SendMessage("OnMenuClose", null, SendMessageOptions.DontRequireReceiver);
        if (immediate)
        {
            this.Release(menu);
        }
    }

    public void Release(UIMenuController menu)
    {
        this.openMenus.Remove(menu);
    }
}
