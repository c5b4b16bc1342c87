using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the engine stand-in, the play state and the store start empty for each test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        EngineHost.Reset();
        PlayState.current = new PlayState();
        StoreController.Instance = new StoreController();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// The services alone, woken, with the example's settings and data.
    /// </summary>
    protected static GameSettings Services()
    {
        GameSettings settings = RaceScene.Data();
        GameObject root = RaceScene.Root("Services");
        RaceScene.Services(root.transform, settings);
        root.SetActive(true);
        return settings;
    }

    protected static DialogManager Dialog
    {
        get { return DialogManager.Instance; }
    }

    protected static bool DialogOpen(string title)
    {
        return Dialog.window.activeSelf && Dialog.title.text == title;
    }

    protected static void Click(Component button)
    {
        button.SendMessage("OnClick");
    }

    protected static void PressBack()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
    }

    protected static void Step(float seconds)
    {
        EngineHost.Step(Mathf.CeilToInt(seconds / EngineHost.FrameTime));
    }
}
