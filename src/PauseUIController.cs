using System;
using UnityEngine;

/// <summary>
/// The pause menu: Resume returns to the race, Quit leaves it once the player confirms.
/// </summary>
public class PauseUIController : MonoBehaviour
{
    public static event Action OnResume;
    public static event Action OnQuit;
    public static event Action OnRestart;

    public void OnClick_Resume()
    {
        GlobalUI.Back(true);
        if (OnResume != null)
        {
            OnResume();
        }
    }

    public void OnClick_Quit()
    {
        Dialogs.PauseMenuQuit(delegate
        {
            DialogManager.Dismiss();
            GlobalUI.Back(true);
            if (OnQuit != null)
            {
                OnQuit();
            }
        });
    }
}
