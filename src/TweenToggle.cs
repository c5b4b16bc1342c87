using System;
using UnityEngine;

/// <summary>
/// Shows and hides its object with a timed scale tween, run by its Update in unscaled time so that it
/// also plays while the game is paused. The object is inactive once hidden, so a hidden button takes
/// no press.
/// </summary>
public class TweenToggle : MonoBehaviour
{
    public delegate void TweenToggleHandler(TweenToggle sender);

    public float duration = 0.25f;
    public Vector3 shownScale = Vector3.one;

    private float progress;
    private Action onComplete;

    public bool isShown { get; private set; }

    public bool isTweening { get; private set; }

    public event TweenToggleHandler OnShowComplete;
    public event TweenToggleHandler OnHideComplete;

    void Awake()
    {
        this.transform.localScale = Vector3.zero;
    }

    public void Show(bool instant)
    {
        this.Play(true, instant, null);
    }

    public void Show(Action callback)
    {
        this.Play(true, false, callback);
    }

    public void Hide(bool instant)
    {
        this.Play(false, instant, null);
    }

    public void Hide(Action callback)
    {
        this.Play(false, false, callback);
    }

    /// <summary>
    /// The others show only once this one is hidden.
    /// </summary>
    public void HideThenShow(TweenToggle[] others)
    {
        this.Hide(delegate
        {
            foreach (TweenToggle other in others)
            {
                other.Show(false);
            }
        });
    }

    void Play(bool show, bool instant, Action callback)
    {
        this.isShown = show;
        this.onComplete = callback;
        this.isTweening = true;
        if (show)
        {
            this.gameObject.SetActive(true);
        }
        if (instant)
        {
            this.progress = show ? 1f : 0f;
            this.Complete();
        }
    }

    void Update()
    {
        if (this.isTweening)
        {
            float target = this.isShown ? 1f : 0f;
            this.progress = Mathf.MoveTowards(this.progress, target, Time.unscaledDeltaTime / this.duration);
            this.transform.localScale = this.shownScale * this.progress;
            if (this.progress == target)
            {
                this.Complete();
            }
        }
    }

    void Complete()
    {
        this.isTweening = false;
        this.transform.localScale = this.shownScale * this.progress;
        this.gameObject.SetActive(this.isShown);
        Action callback = this.onComplete;
        this.onComplete = null;
        if (callback != null)
        {
            callback();
        }
        TweenToggleHandler handler = this.isShown ? this.OnShowComplete : this.OnHideComplete;
        if (handler != null)
        {
            handler(this);
        }
    }
}
