/*
 * Drives the plane-select menu: browsing planes on the carousel, buying them with coins or through
 * the store, refuelling and starting a race. Build lays out a title scene with the controller, its
 * panels, the select panel, stats, fuel bar and carousel. It fills the panel's plain fields
 * through Fill, opens the menu and runs one frame. Build also stores the controller and panel in
 * the fields the tests read. Plane reads the active vehicle, which changes as the carousel moves.
 * Tests that expect a race register a Race scene callback that sets a flag when that scene loads.
 */
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class PlaneSelectTests : SceneTest
{
    PlanePanelSelect panel;
    PlaneSelectController controller;

    /// <summary>
    /// A title scene holding the plane-select menu: its panels, carousel, stats and fuel bar.
    /// </summary>
    void Build()
    {
        GameSettings settings = Services();
        GameObject root = RaceScene.Root("Title");
        TitleUI title = root.AddComponent<TitleUI>();
        UIMenuController menu = RaceScene.Menu("Plane Select", root.transform);
        controller = menu.gameObject.AddComponent<PlaneSelectController>();
        // The controller holds the root panel's ControlGroup, so tests reach the PlanePanelRoot
        // again through GetComponent.
        controller.rootPanel = RaceScene.Add<PlanePanelRoot>("Root Panel", controller.transform).GetComponent<ControlGroup>();
        controller.skinsPanel = RaceScene.Add<ControlGroup>("Skins Panel", controller.transform);
        controller.upgradePanel = RaceScene.Add<ControlGroup>("Upgrade Panel", controller.transform);
        panel = RaceScene.Add<PlanePanelSelect>("Select Panel", controller.transform);
        // Fill runs before the buttons, stats and fuel bar are assigned. It skips fields that
        // already hold a value and handles none of those types, so the order makes no difference
        // for them.
        Fill(panel);
        panel.buyButton = RaceScene.Button("Buy", panel.transform, panel.gameObject, "OnPress_Buy");
        panel.buyRealButton = RaceScene.Button("Buy Real", panel.transform, panel.gameObject, "OnPress_RealMoneyBuy");
        panel.raceButton = RaceScene.Button("Race", panel.transform, panel.gameObject, "OnPress_Select");
        panel.statPanel = Fill(RaceScene.Add<PlaneStatPanel>("Stats", panel.transform));
        panel.fuelBar = Fill(RaceScene.Add<FuelBar>("Fuel Bar", panel.transform));
        // The controller and the panel share one carousel, which shows the first league's
        // vehicles.
        controller.carrossel = panel.carrossel = RaceScene.Add<PlaneCarrossel>("Carousel", root.transform);
        panel.carrossel.vehicles = settings.leagues[0].vehicleClass.vehicles;
        panel.carrossel.panel = panel;
        panel.carrossel.slot = RaceScene.Add<PlaneCarrosselSlot>("Slot", root.transform);
        // The slot's slot field points at its own transform, where the tests expect the plane
        // model to be parented.
        panel.carrossel.slot.slot = panel.carrossel.slot.transform;
        root.SetActive(true);
        title.OpenMenu(menu);
        EngineHost.Step();
    }

    /// <summary>
    /// Every unset public field of the four UI types below gets a new child object named after the
    /// field, so the component's code has labels, markers and sliders to write to. Fields are read
    /// from T, the static type, not the runtime type, and fields of any other type stay null.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        // GetFields without binding flags returns only public fields, static ones included.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.GetValue(component) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(component, RaceScene.Add<Transform>(field.Name, component.transform).gameObject);
            }
            else if (field.FieldType == typeof(UILabel))
            {
                field.SetValue(component, RaceScene.Add<UILabel>(field.Name, component.transform));
            }
            else if (field.FieldType == typeof(ControlNumberLabel))
            {
                ControlNumberLabel number = RaceScene.Add<ControlNumberLabel>(field.Name, component.transform);
                // A number label or a slider is only usable with its inner label or foreground
                // widget, so that part is added on the same object.
                number.label = number.gameObject.AddComponent<UILabel>();
                field.SetValue(component, number);
            }
            else if (field.FieldType == typeof(UISlider))
            {
                UISlider slider = RaceScene.Add<UISlider>(field.Name, component.transform);
                slider.foregroundWidget = slider.gameObject.AddComponent<UIWidget>();
                field.SetValue(component, slider);
            }
        }
        return component;
    }

    Vehicle Plane
    {
        get { return PlayState.current.activeVehicle; }
    }

    [Fact]
    public void LockedPlaneBoughtWithEnoughCoinsBecomesOwnedAndRaceable()
    {
        Build();
        // Next moves from the first plane to the Kestrel, which starts locked at a price of 500.
        // The real-money price reads as unavailable because no store product has been added yet.
        panel.carrossel.Next();
        Assert.Equal("Kestrel", Plane.vehicleName);
        Assert.True(panel.buyButton.gameObject.activeSelf);
        Assert.Equal("500", panel.price.text);
        Assert.Equal("No Internet connection", panel.realprice.text);
        Assert.StartsWith("-Race it in every event of its league\n-Upgrade", panel.reasonsToBuyPlaneLabel.text);

        ProfileManager.coins = 600;
        Click(panel.buyButton);
        Assert.True(DialogOpen("Buy"));
        Assert.Equal("Do you want to buy the Kestrel?", Dialog.message.text);
        // button2 is the Yes of the buy confirmation, and 600 minus the price of 500 leaves 100.
        Click(Dialog.button2.GetComponent<ControlButton>());

        Assert.True(ProfileManager.isVehicleUnlocked(Plane));
        Assert.Equal(100, ProfileManager.coins);
        Assert.True(DialogOpen("Unlock"));
        Assert.Equal("Kestrel Unlocked!", Dialog.message.text);
        Assert.False(panel.buyButton.gameObject.activeSelf);
        // After the unlock, the buy button hides and the panel's selection moves to the race
        // button.
        Assert.Same(panel.raceButton, panel.GetComponent<ControlGroup>().selected);
        Assert.Equal("-Infinite fuel: race it without waiting\n-Keep all its upgrades\n-Worth 500 coins", panel.reasonsToBuyPlaneAgainLabel.text);
    }

    [Fact]
    public void PurchaseWithTooFewCoinsIsRefused()
    {
        Build();
        panel.carrossel.Next();
        ProfileManager.coins = 100;
        // Race on a locked plane leads to the same buy confirmation. Its Yes with 100 coins, below
        // the 500 price, is refused, and no coins are taken.
        Click(panel.raceButton);
        Click(Dialog.button2.GetComponent<ControlButton>());

        Assert.True(DialogOpen("Not enough coins"));
        Assert.False(ProfileManager.isVehicleUnlocked(Plane));
        Assert.Equal(100, ProfileManager.coins);
    }

    [Fact]
    public void RealMoneyPurchaseFailsUnlessTheStorePays()
    {
        Build();
        panel.carrossel.Next();
        // With no product registered, the store purchase fails at once.
        Click(panel.buyRealButton);
        Assert.True(DialogOpen("Purchasing Failed"));
        Assert.False(ProfileManager.isVehicleUnlocked(Plane));

        // Registering the product gives the panel its price string. The purchase then shows a wait
        // dialog until CompletePurchase reports success, which unlocks the plane for cash and
        // shows its infinite fuel.
        StoreController.Instance.AddProduct(Plane.myIap.productId, "$1.99");
        Assert.Equal("$1.99", panel.realprice.text);
        Click(panel.buyRealButton);
        Assert.True(DialogOpen("Purchasing"));
        StoreController.Instance.CompletePurchase(true);
        Assert.True(DialogOpen("Unlock"));
        Assert.True(ProfileManager.wasUnlockedWithCash(Plane.vehicleName));
        Assert.True(panel.infiniteFuel.gameObject.activeSelf);
        Assert.False(panel.buyRealButton.gameObject.activeSelf);
    }

    [Fact]
    public void PlaneBoughtWithCashRacesAtZeroFuel()
    {
        bool raceLoaded = false;
        EngineHost.RegisterScene("Race", () => raceLoaded = true);
        Build();
        panel.carrossel.Next();
        // These five consumptions take a plane from 5/5 to 0/5, as the refuel test reads, and they
        // are made on the Kestrel before it is bought.
        for (int i = 0; i < 5; i++)
        {
            FuelManager.ConsumeFuel(Plane);
        }
        StoreController.Instance.AddProduct(Plane.myIap.productId, "$1.99");
        Click(panel.buyRealButton);
        StoreController.Instance.CompletePurchase(true);
        // button1 closes the unlock dialog.
        Click(Dialog.button1.GetComponent<ControlButton>());

        Click(panel.raceButton);
        EngineHost.Step();
        // No refuel dialog appears, and after one frame the race scene loads, even though the
        // plane's fuel was used up before the cash purchase.
        Assert.False(Dialog.window.activeSelf);
        Assert.True(raceLoaded);
    }

    [Fact]
    public void SelectWithTooLittleFuelAsksToRefuelAndPayingRefuelsThenRaces()
    {
        bool raceLoaded = false;
        EngineHost.RegisterScene("Race", () => raceLoaded = true);
        Build();
        for (int i = 0; i < 5; i++)
        {
            FuelManager.ConsumeFuel(Plane);
        }
        panel.Refresh();
        Assert.Equal("0/5", panel.fuelBar.value.text);
        // 0.2 is one fifth of the highlight bar.
        Assert.Equal(0.2f, panel.fuelBar.highlightBar.value, 4);

        ProfileManager.coins = 50;
        Click(panel.raceButton);
        Assert.True(DialogOpen("Refuel"));
        Assert.Equal("Not enough fuel to race. Would you like to refuel for 20 coins?", Dialog.message.text);
        // Yes pays 20 of the 50 coins, leaving 30, refills the plane to 5/5, and starts the race
        // on the next frame.
        Click(Dialog.button2.GetComponent<ControlButton>());
        Assert.Equal(5, FuelManager.GetVehicleFuel(Plane));
        Assert.Equal(30, ProfileManager.coins);
        Assert.Equal("5/5", panel.fuelBar.value.text);
        EngineHost.Step();
        Assert.True(raceLoaded);
    }

    [Fact]
    public void FuelBarCountsDownToARechargedPoint()
    {
        Build();
        // With a recharge time of 0.3 s, the recharge bar sits near a third after 0.1 s, which is
        // checked loosely between 0.2 and 0.5.
        ServiceManager.Settings.fuelRechargeTime = 0.3f;
        FuelManager.ConsumeFuel(Plane);
        panel.fuelBar.Refresh();
        Assert.Equal("4/5", panel.fuelBar.value.text);
        Step(0.1f);
        Assert.InRange(panel.fuelBar.rechargeBar.value, 0.2f, 0.5f);

        // Sleeping 350 ms lets real time, not only the stepped game time, pass the 0.3 s recharge
        // time. Afterwards one unit has come back and the recharge bar reads full.
        Thread.Sleep(350);
        Step(0.3f);
        Assert.Equal("5/5", panel.fuelBar.value.text);
        Assert.Equal(1f, panel.fuelBar.rechargeBar.value);
    }

    [Fact]
    public void CarouselStepsThroughThePlanesOnTheSlot()
    {
        Build();
        panel.GetComponent<ControlGroup>().Focus();
        // With the panel's group focused, the right arrow moves the carousel as Next does.
        EngineHost.PressKey(KeyCode.RightArrow);
        EngineHost.Step();
        Assert.Equal("Kestrel", Plane.vehicleName);
        // The new model is parented to the slot at the slot's origin.
        Assert.Same(panel.carrossel.slot.transform, panel.carrossel.model.transform.parent);
        Assert.Equal(Vector3.zero, panel.carrossel.model.transform.localPosition);
        Assert.Equal(39f / 100f, panel.statPanel.speed.value, 4);

        panel.OnPress_Prev();
        panel.OnPress_Prev();
        Assert.Equal("Falcon", Plane.vehicleName);
        EngineHost.Step();
        // After a frame only one plane model is left under the slot, even though the carousel has
        // moved three times.
        Assert.Single(Object.FindObjectOfType<PlaneCarrosselSlot>().transform.FindComponents<VehicleModelController>(AMExtensions.SearchMode.Deep));
    }

    [Fact]
    public void RootPanelPassesItsButtonsToTheController()
    {
        Build();
        PlanePanelRoot root = controller.rootPanel.GetComponent<PlanePanelRoot>();
        // Skins hides the root panel and shows and focuses the skins panel, and the controller's
        // Back brings the root panel back.
        root.OnClick_Skins();
        Assert.True(controller.skinsPanel.gameObject.activeSelf);
        Assert.False(root.gameObject.activeSelf);
        Assert.Same(controller.skinsPanel, ControlGroup.focused);

        controller.Back();
        Assert.True(root.gameObject.activeSelf);
        root.OnClick_Upgrade();
        Assert.Same(controller.upgradePanel, ControlGroup.focused);
        controller.Back();

        // While blockInput is set, the root's Back leaves the menu open after 0.5 s. Once the flag
        // is cleared, the same press closes the menu.
        controller.blockInput = true;
        root.OnClick_Back();
        Step(0.5f);
        Assert.True(TitleUI.Instance.hasOpenMenu);
        controller.blockInput = false;
        root.OnClick_Back();
        Step(0.5f);
        Assert.False(TitleUI.Instance.hasOpenMenu);
    }

    [Fact]
    public void ActionButtonPressesOnlyTheShownHalf()
    {
        bool raceLoaded = false;
        EngineHost.RegisterScene("Race", () => raceLoaded = true);
        Build();
        GameObject root = RaceScene.Root("Action Button");
        PlaneSelectActionButton button = root.AddComponent<PlaneSelectActionButton>();
        // The buy half messages the action button's own Purchase, and the race half messages the
        // panel's OnPress_Select.
        button.buyButton = Half("Buy", root, root, "Purchase");
        button.raceButton = Half("Race", root, panel.gameObject, "OnPress_Select");
        button.price = RaceScene.Add<ControlLabel>("Price", root.transform);
        button.price.label = button.price.gameObject.AddComponent<UILabel>();
        root.SetActive(true);
        int purchases = 0;

        // The price of 1200 is shown with a thousands separator, as 1,200.
        button.SetPrice(new PricingTier { value = 1200 }, () => purchases++);
        Assert.Equal("1,200", button.price.text);
        // Calling Purchase before any frame has run leaves the count at 0. After 0.3 s of
        // stepping, Activate runs the callback once and does not load the race.
        button.Purchase();
        Assert.Equal(0, purchases);
        Step(0.3f);
        button.Activate();
        EngineHost.Step();
        Assert.Equal(1, purchases);
        Assert.False(raceLoaded);

        // After switching to race, neither half counts as shown 0.1 s in. After 0.6 s in all, the
        // buy half is inactive, and Activate starts the race without another purchase.
        button.SetToRace();
        Step(0.1f);
        Assert.False(button.buyButton.isShown || button.raceButton.isShown);
        Step(0.5f);
        Assert.False(button.buyButton.gameObject.activeSelf);
        button.Activate();
        EngineHost.Step();
        Assert.Equal(1, purchases);
        Assert.True(raceLoaded);
    }

    /// <summary>
    /// A half of the action button, laid out hidden: its press sends the message to the target.
    /// </summary>
    static TweenToggle Half(string name, GameObject parent, GameObject target, string message)
    {
        ControlButton half = RaceScene.Button(name, parent.transform, target, message);
        half.gameObject.SetActive(false);
        // The returned toggle is what the action button shows and hides as the half's state.
        return half.gameObject.AddComponent<TweenToggle>();
    }
}
