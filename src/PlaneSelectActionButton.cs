/*
 * Swaps between a race button and a buy button using tweens. SetPrice stores a soft-currency price
 * and a purchase callback, then switches to buy; SetToRace clears both and switches to race.
 * Purchase runs the stored callback unless either button is mid-tween.
 */
using UnityEngine;
using System;

public class PlaneSelectActionButton : MonoBehaviour {

    public TweenToggle buyButton;
    public TweenToggle raceButton;
    public ControlLabel price;

    private Action purchaseCallback;
    private PricingTier currentPrice;
    private PlaneSelectController controller;

    public void Activate() {
        // Sends OnClick to this object and all its children, without error when none handles it.
        this.gameObject.BroadcastMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    void Awake() {
        this.controller = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
    }

    public void SetToRace() {
        this.purchaseCallback = null;
        this.currentPrice = null;
        this.Refresh();
    }

    public void SetPrice(PricingTier price, Action callback) {
        this.purchaseCallback = callback;
        this.currentPrice = price;
        this.Refresh();
    }

    public void Purchase() {
        // Presses during a swap tween are dropped, so the callback can't fire while the buttons
        // change.
        if(this.buyButton.isTweening || this.raceButton.isTweening) {
            return;
        }

        if(this.purchaseCallback != null) {
            this.purchaseCallback();
        }
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Refresh() {
        // No price means race mode. If buy is showing, it hides and then race shows; if neither is
        // showing, race appears directly; if race is already shown, nothing happens. Buy mode
        // mirrors this.
        if(this.currentPrice == null) {
            if(this.raceButton.isShown == false) {
                if(this.buyButton.isShown) {
                    this.buyButton.HideThenShow(new TweenToggle[] { this.raceButton });
                }
                else {
                    this.raceButton.Show(false);
                }
            }
        }
        else {
            this.price.text = ServiceManager.Instance.settings.formatSoftCurrency(this.currentPrice.value);
            if(this.buyButton.isShown == false) {
                if(this.raceButton.isShown) {
                    this.raceButton.HideThenShow(new TweenToggle[] { this.buyButton });
                }
                else {
                    this.buyButton.Show(false);
                }
            }
        }
    }
}
