using System;
using UnityEngine;

/// <summary>
/// The player's options, kept through PlayerPrefs: the control mode.
/// </summary>
public static class OptionsManager
{
    public static event Action<ControlMode> OnControlModeChange;

    public static ControlMode GetControlMode()
    {
        return (ControlMode)PlayerPrefs.GetInt("controlMode", (int)ControlMode.Tap);
    }

    public static void SetControlMode(ControlMode mode)
    {
        PlayerPrefs.SetInt("controlMode", (int)mode);
        if (OnControlModeChange != null)
        {
            OnControlModeChange(mode);
        }
    }
}
