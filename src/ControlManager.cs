using UnityEngine;

/// <summary>
/// How the plane is steered in a race.
/// </summary>
public enum ControlMode
{
    None,
    Tilt,
    Tap
}

/// <summary>
/// Reads the device's controls: the steering mode in a race, and the button presses it sends to the
/// focused control group as OnPress messages while input is not blocked.
/// </summary>
public class ControlManager : MonoBehaviour
{
    private static readonly KeyCode[] keys = { KeyCode.Return, KeyCode.Backspace, KeyCode.Space, KeyCode.LeftArrow, KeyCode.RightArrow };
    private static readonly string[] buttons = { "Action", "Action2", "Start", "Left", "Right" };
    private static int blockCount;

    public static ControlManager Instance { get; private set; }

    public ControlMode deviceControlMode { get; private set; }

    public static bool SupportsTouchTilt
    {
        get { return SystemInfo.supportsAccelerometer; }
    }

    /// <summary>
    /// False while BlockInput has been called more often than ReleaseInput.
    /// </summary>
    public static bool AllowInput
    {
        get { return blockCount <= 0; }
    }

    void Awake()
    {
        Instance = this;
    }

    public static void BlockInput()
    {
        blockCount++;
    }

    public static void ReleaseInput()
    {
        blockCount--;
    }

    public void SetDeviceControlMode(ControlMode mode)
    {
        this.deviceControlMode = mode;
    }

    void Update()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (Input.GetKeyDown(keys[i]) && AllowInput && ControlGroup.focused != null)
            {
                ControlGroup.focused.SendMessage("OnPress" + buttons[i], null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
