/*
 * Purchase and race panel for the active vehicle. Refresh rebuilds the visible state from the
 * profile: locked planes show soft-currency and real-money buy options. Unlocked planes not bought
 * with cash show the fuel cost and a real-money upsell, and cash-bought planes show infinite fuel.
 * The panel refreshes on enable, on each fuel recharge tick and when store products load. The
 * press handlers buy, refuel or start a race, and they refresh again after purchases.
 */
using UnityEngine;

[RequireComponent(typeof(ControlGroup))]
public class PlanePanelSelect : MonoBehaviour {

    [HideInInspector]
    public ControlGroup controlGroup;

    public PlaneStatPanel statPanel;
    public PlaneCarrossel carrossel;
    private PlaneSelectController planeSelectController;
    public ControlNumberLabel price;

    public UILabel realprice;
    public UILabel fuelCost;

    public UILabel raceLabel;
    public UILabel nofuelRaceLabel;
    public GameObject raceLabelCost;
    public UILabel normalFuel;
    public UILabel infiniteFuel;
    public UILabel reasonsToBuyPlaneLabel;
    public UILabel reasonsToBuyPlaneAgainLabel;

    public ControlButton buyButton;
    public ControlButton buyRealButton;
    public ControlButton raceButton;
    public GameObject priceRibbon;
    public GameObject realPriceRibbon;
    public GameObject watchVideo;

    /// <summary>
    /// While the panel is enabled, its recharge event triggers Refresh.
    /// </summary>
    public FuelBar fuelBar;
    void Awake() {
        this.planeSelectController = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
    }

    // Use this for initialization
    void Start() {
        // Subscribed in Start and dropped in OnDestroy, so prices that load late still reach the
        // panel while it is disabled.
        StoreController.Instance.iapLoaded += this.RefreshAfterFoundIap;
    }

    void OnEnable() {
        // Paired with OnDisable, so a hidden panel doesn't refresh on fuel recharges.
        this.fuelBar.onFuelRefresh += this.fuelBar_onFuelRefresh;

        // Skipped when no vehicle is active, since Refresh reads it throughout.
        if(PlayState.current.activeVehicle != null) {
            this.Refresh();
        }
    }

    void OnDisable() {
        this.fuelBar.onFuelRefresh -= this.fuelBar_onFuelRefresh;
    }

    void OnDestroy() {
        StoreController.Instance.iapLoaded -= this.RefreshAfterFoundIap;
    }

    private void fuelBar_onFuelRefresh() {
        this.Refresh();
    }

    private void RefreshAfterFoundIap() {
        this.Refresh();
    }

    public void Refresh() {
        this.statPanel.Refresh();
        
        // Both branches set the active state of every object they toggle, so no visibility from an
        // earlier refresh carries over.
        bool unlocked = ProfileManager.isVehicleUnlocked(PlayState.current.activeVehicle);
        if(unlocked) {
            this.raceButton.gameObject.SetActive(true);
            this.buyButton.gameObject.SetActive(false);
            this.buyRealButton.gameObject.SetActive(false);
            this.priceRibbon.gameObject.SetActive(false);
            this.realPriceRibbon.gameObject.SetActive(false);

            this.fuelBar.gameObject.SetActive(true);
            this.fuelCost.text = FuelManager.GetFuelCost().ToString();
            this.fuelBar.Refresh();

            this.raceButton.Select();

            Vehicle v = PlayState.current.activeVehicle;
            bool ok = FuelManager.hasEnoughFuel(v);
            // When no rewarded video is ready, one is requested for later; the watch-video offer
            // appears only when fuel is short and a video is ready.
            bool ready = AdController.Instance.CanShowRewardedVideo();
            if(!ready) {
                AdController.Instance.CacheVideo();
            }
            this.watchVideo.gameObject.SetActive(!ok && ready);

            // Planes unlocked without cash still offer the real-money purchase, and its pitch text
            // includes the plane's default price.
            if(!ProfileManager.wasUnlockedWithCash(PlayState.current.activeVehicle.vehicleName)) {
                this.buyRealButton.gameObject.SetActive(true);
                this.realPriceRibbon.gameObject.SetActive(true);

                //search for iap info and get price
                StoreController.ProductEntry entry = StoreController.Instance.GetProduct(PlayState.current.activeVehicle.myIap.productId);
                // Without a store product entry the price label reads as no internet.
                if(entry != null) {
                    this.realprice.text = entry.iapProduct.price;
                }
                else {
                    this.realprice.text = Localization.Get("No Internet");
                }

                this.raceLabel.gameObject.SetActive(true);
                this.raceLabelCost.SetActive(true);
                this.nofuelRaceLabel.gameObject.SetActive(false);
                this.infiniteFuel.gameObject.SetActive(false);
                this.normalFuel.gameObject.SetActive(true);

                this.reasonsToBuyPlaneLabel.gameObject.SetActive(false);

                this.reasonsToBuyPlaneAgainLabel.gameObject.SetActive(true);
                this.reasonsToBuyPlaneAgainLabel.text = this.InsertNewLinesAtDashes(string.Format(Localization.Get("reasonstobuyplaneagain"), v.price.defaultValue));
            }
            else {
                // Cash-bought plane: the fuel bar stays, but the labels switch to the no-fuel race
                // and infinite-fuel texts.
                this.nofuelRaceLabel.gameObject.SetActive(true);
                this.raceLabel.gameObject.SetActive(false);

                this.raceLabelCost.SetActive(false);
                this.infiniteFuel.gameObject.SetActive(true);
                this.normalFuel.gameObject.SetActive(false);

                this.reasonsToBuyPlaneLabel.gameObject.SetActive(false);
                this.reasonsToBuyPlaneAgainLabel.gameObject.SetActive(false);
            }
        }
        else { //not unlocked
            // Locked plane: both purchase routes and their ribbons show, with the soft-currency
            // price in price and the store price in realprice.
            this.raceLabel.gameObject.SetActive(true);
            this.raceLabelCost.SetActive(true);
            this.nofuelRaceLabel.gameObject.SetActive(false);
            this.infiniteFuel.gameObject.SetActive(false);
            this.normalFuel.gameObject.SetActive(true);

            this.reasonsToBuyPlaneLabel.gameObject.SetActive(true);
            this.reasonsToBuyPlaneLabel.text = this.InsertNewLinesAtDashes(Localization.Get("reasonstobuyplane"));
            this.reasonsToBuyPlaneAgainLabel.gameObject.SetActive(false);

            this.raceButton.gameObject.SetActive(true);
            this.buyButton.gameObject.SetActive(true);
            this.buyRealButton.gameObject.SetActive(true);
            this.priceRibbon.gameObject.SetActive(true);
            //search for iap info and get price
            StoreController.ProductEntry entry = StoreController.Instance.GetProduct(PlayState.current.activeVehicle.myIap.productId);
            if(entry != null) {
                this.realprice.text = entry.iapProduct.price;
            }
            else {
                this.realprice.text = Localization.Get("No Internet");
            }

            this.realPriceRibbon.gameObject.SetActive(true);
            this.fuelBar.gameObject.SetActive(true);
            this.watchVideo.gameObject.SetActive(false);
            this.price.value = PlayState.current.activeVehicle.price.value;

            this.fuelBar.Refresh();
            // Focus goes to the buy button for locked planes and to the race button for unlocked
            // ones.
            this.buyButton.Select();
        }
    }

    /// <summary>
    /// Resets only the stat panel; callers pair it with Refresh after a purchase.
    /// </summary>
    public void Reset() {
        this.statPanel.Reset();
    }

    public void OnPress_Select() {
        if(!ControlManager.AllowInput) {
            return;
        }

        System.Action doRace = delegate() {
            TitleUI.LoadEvent();
        };

        // Select clears whatever stands before a race: it buys the plane if locked or refuels if
        // short, racing only once that succeeds; otherwise it races at once.
        if(!ProfileManager.isVehicleUnlocked(PlayState.current.activeVehicle)) {
            ShopService.Purchase(this.carrossel.currentVehicle, delegate(bool purchased) {
                if(purchased) {
                    this.Reset();
                    this.Refresh();
                    this.planeSelectController.ClearPreviews();
                    doRace();
                }
            });
        }
        else if(!FuelManager.hasEnoughFuel(PlayState.current.activeVehicle)) {
            FuelManager.Refuel(PlayState.current.activeVehicle, delegate(bool refueled) {
                // Refreshes whether or not refuelling worked, so the fuel display reflects the
                // attempt.
                this.Refresh();
                if(refueled) {
                    doRace();
                }
            });
        }
        else {
            doRace();
        }
    }

    public void OnPress_RealMoneyBuy() {
        if(!ControlManager.AllowInput) {
            return;
        }

        // Both outcomes reset and refresh the panel; only success clears previews, and failure
        // shows a dialog.
        ShopService.PurchasePlaneWithRealMoney(this.carrossel.currentVehicle, delegate(bool purchased) {
            if(purchased) {
                Dialogs.PurchasePlaneComplete(this.carrossel.currentVehicle);
                this.Reset();
                this.Refresh();
                this.planeSelectController.ClearPreviews();
            }
            else {
                Dialogs.PurchaseFailed();
                this.Reset();
                this.Refresh();
            }
        });
    }

    public void OnPress_Buy() {
        if(!ControlManager.AllowInput) {
            return;
        }

        // Unlike the real-money path, a declined soft-currency purchase shows no dialog and leaves
        // the panel unchanged.
        ShopService.Purchase(this.carrossel.currentVehicle, delegate(bool purchased) {
            if(purchased) {
                Dialogs.PurchasePlaneComplete(this.carrossel.currentVehicle);
                this.Reset();
                this.Refresh();
                this.planeSelectController.ClearPreviews();
            }
            else {
            }
        });
    }

    public void OnPress_Next() {
        if(!ControlManager.AllowInput) {
            return;
        }

        this.carrossel.Next();
    }

    public void OnPress_Prev() {
        if(!ControlManager.AllowInput) {
            return;
        }

        this.carrossel.Prev();
    }

    void OnPressAction2() {
        TitleUI.Back();
    }

    /// <summary>
    /// Directional presses page the carousel without the AllowInput check that the button handlers
    /// make.
    /// </summary>
    void OnPressLeft() {
        this.carrossel.Prev();
    }

    void OnPressRight() {
        this.carrossel.Next();
    }

    /// <summary>
    /// Turns each underscore into a line break followed by a dash, e.g. "x_y" becomes "x", a new
    /// line, then "-y".
    /// </summary>
    private string InsertNewLinesAtDashes(string s) {
        string ss = string.Empty;
        char[] chars = s.ToCharArray();

        for(int i = 0; i < chars.Length; i++) {
            if(chars[i] == '_') {
                ss += "\n-";
            }
            else {
                ss += chars[i];
            }
        }
        return ss;
    }
}
