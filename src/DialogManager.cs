using System;
using UnityEngine;

/// <summary>
/// The game's dialog box: one dialog at a time, with a title, a message and up to two buttons, each
/// running its action when pressed.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public GameObject window;
    public UILabel title;
    public UILabel message;
    public GameObject button1;
    public GameObject button2;
    public UILabel button1Label;
    public UILabel button2Label;

    private Action action1;
    private Action action2;

    public static DialogManager Instance { get; private set; }

    public bool isNative { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public static void Open(string title, string message)
    {
        Instance.Show(title, message, null, null, null, null, false);
    }

    public static void Open(string title, string message, string button, Action action, bool flag)
    {
        Instance.Show(title, message, button, action, null, null, false);
    }

    public static void Open(string title, string message, string button1, Action action1, string button2, Action action2, bool flag)
    {
        Instance.Show(title, message, button1, action1, button2, action2, false);
    }

    /// <summary>
    /// The platform's own dialog closes itself when a button is pressed.
    /// </summary>
    public static void OpenNative(string title, string message, string button1, Action action1, string button2, Action action2)
    {
        Instance.Show(title, message, button1, action1, button2, action2, true);
    }

    public static void Dismiss()
    {
        Instance.window.SetActive(false);
    }

    void Show(string title, string message, string button1, Action action1, string button2, Action action2, bool native)
    {
        this.window.SetActive(true);
        this.title.text = title;
        this.message.text = message;
        this.button1.SetActive(button1 != null);
        this.button1Label.text = button1;
        this.button2.SetActive(button2 != null);
        this.button2Label.text = button2;
        this.action1 = action1;
        this.action2 = action2;
        this.isNative = native;
    }

    public void OnClick_Button1()
    {
        this.Press(this.action1);
    }

    public void OnClick_Button2()
    {
        this.Press(this.action2);
    }

    /// <summary>
    /// The pressed action comes off the back button's list, so a back press answers only the
    /// dialog on screen.
    /// </summary>
    void Press(Action action)
    {
        AndroidBackButtonController.Instance.onBackPressed.Remove(action);
        if (this.isNative)
        {
            Dismiss();
        }
        action();
    }
}
