using UnityEngine;

/// <summary>
/// A menu under a UIMenuRoot; it hears OnMenuOpen and OnMenuClose from it.
/// </summary>
public class UIMenuController : MonoBehaviour
{
    public UIMenuRoot root { get; private set; }

    void Awake()
    {
        this.root = NGUITools.FindInParents<UIMenuRoot>(this.gameObject);
    }
}
