/*
 * Plays a menu's TweenToggle on its open and close messages, and releases the menu's
 * UIMenuController from its root once the hide tween completes.
 */
using UnityEngine;

public class MenuTweenBinding : MonoBehaviour {

    public TweenToggle tween;

    private UIMenuController controller;

	// Use this for initialization
	void Start () {
	}

    void Awake() {
        this.controller = this.GetComponent<UIMenuController>();
        this.tween.OnHideComplete += this.tween_OnHideComplete;
        this.tween.OnShowComplete += this.tween_OnShowComplete;
    }

    void tween_OnShowComplete(TweenToggle sender) {
    }

    void tween_OnHideComplete(TweenToggle sender) {
        // Release waits for the hide tween, so the menu stays visible until it has tweened out.
        this.controller.root.Release(this.controller);
    }

    void OnMenuClose() {
        this.tween.Hide(false);
    }

    void OnMenuOpen() {
        this.tween.Show(false);
    }

}
