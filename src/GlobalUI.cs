/*
 * Keeps one static instance of the global menu root, so static calls can open the pause menu,
 * close the top menu and fade a full-screen widget. Fades run as coroutines on that instance, ease
 * the widget's alpha from its current value to a target, and call an optional callback when they
 * finish.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Root of the global menus (end of event, pause) and of the screen fade.
/// </summary>
public class GlobalUI : UIMenuRoot
{
    public UIMenuController pauseMenu;
    public UIWidget fade;
    public float fadeDuration = 0.5f;

    public static GlobalUI Instance { get; private set; }

    public static bool isOpen
    {
        // Reads false when no instance exists, instead of failing.
        get { return Instance != null && Instance.hasOpenMenu; }
    }

    void Awake()
    {
        Instance = this;
    }

    public static void Pause()
    {
        Instance.OpenMenu(Instance.pauseMenu);
    }

    public static void Back(bool immediate)
    {
        Instance.CloseTop(immediate);
    }

    public static void FadeIn(float delay, float duration, Action callback)
    {
        Instance.StartCoroutine(Instance.Fade(delay, duration, 0f, callback));
    }

    public static void FadeOut(Action callback)
    {
        Instance.StartCoroutine(Instance.Fade(0f, Instance.fadeDuration, 1f, callback));
    }

    IEnumerator Fade(float delay, float duration, float alpha, Action callback)
    {
        yield return new WaitForSeconds(delay);
        Color color = this.fade.color;
        float from = color.a;
        // Unscaled delta keeps the fade moving while Time.timeScale is 0. A zero duration skips
        // the loop and snaps to the target alpha.
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            color.a = Mathf.Lerp(from, alpha, t / duration);
            this.fade.color = color;
            yield return null;
        }
        color.a = alpha;
        this.fade.color = color;
        if (callback != null)
        {
            callback();
        }
    }
}
