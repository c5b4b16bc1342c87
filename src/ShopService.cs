using System;

/// <summary>
/// Buys planes and boosts: with coins from the profile, or a plane with real money through the
/// store.
/// </summary>
public static class ShopService
{
    /// <summary>
    /// Asks first; the dialog is closed here, since its buttons leave that to the purchase.
    /// </summary>
    public static void Purchase(Vehicle vehicle, Action<bool> callback)
    {
        Dialogs.VehiclePurchase(vehicle, delegate(bool buy)
        {
            DialogManager.Dismiss();
            if (!buy)
            {
                callback(false);
            }
            else if (ProfileManager.coins < vehicle.price.value)
            {
                Dialogs.NotEnoughCoins(delegate { callback(false); });
            }
            else
            {
                ProfileManager.coins -= vehicle.price.value;
                ProfileManager.UnlockVehicle(vehicle, false);
                callback(true);
            }
        });
    }

    public static void PurchaseBoost(PricingTier price, Action<bool> callback)
    {
        bool paid = ProfileManager.coins >= price.value;
        if (paid)
        {
            ProfileManager.coins -= price.value;
        }
        callback(paid);
    }

    public static void PurchasePlaneWithRealMoney(Vehicle vehicle, Action<bool> callback)
    {
        Dialogs.PurchasingWait();
        StoreController.Instance.Purchase(vehicle.myIap.productId, delegate(bool paid)
        {
            DialogManager.Dismiss();
            if (paid)
            {
                ProfileManager.UnlockVehicle(vehicle, true);
            }
            callback(paid);
        });
    }
}
