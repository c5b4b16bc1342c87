using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers the device's back button: a press runs the newest handler and takes it off the list.
/// </summary>
public class AndroidBackButtonController : MonoBehaviour
{
    public List<Action> onBackPressed = new List<Action>();

    public static AndroidBackButtonController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && this.onBackPressed.Count > 0)
        {
            Action handler = this.onBackPressed[this.onBackPressed.Count - 1];
            this.onBackPressed.RemoveAt(this.onBackPressed.Count - 1);
            handler();
        }
    }
}
