// Stand-in for the game's in-app billing store: it holds no products and no purchase goes through.
// AddProduct and CompletePurchase are for a test's own calls alone.
using System;
using System.Collections.Generic;

public class StoreController
{
    public static StoreController Instance = new StoreController();

    private readonly Dictionary<string, ProductEntry> products = new Dictionary<string, ProductEntry>();
    private Action<bool> pendingPurchase;

    public event Action iapLoaded;

    public class IapProduct
    {
        public string productId;
        public string price;
    }

    public class ProductEntry
    {
        public IapProduct iapProduct;
    }

    public ProductEntry GetProduct(string productId)
    {
        ProductEntry entry;
        return productId != null && products.TryGetValue(productId, out entry) ? entry : null;
    }

    /// <summary>
    /// A product the store doesn't hold fails at once; otherwise the purchase waits for the store.
    /// </summary>
    public void Purchase(string productId, Action<bool> callback)
    {
        if (GetProduct(productId) == null)
        {
            callback(false);
            return;
        }
        pendingPurchase = callback;
    }

    public void AddProduct(string productId, string price)
    {
        products[productId] = new ProductEntry { iapProduct = new IapProduct { productId = productId, price = price } };
        if (iapLoaded != null)
        {
            iapLoaded();
        }
    }

    public void CompletePurchase(bool paid)
    {
        Action<bool> callback = pendingPurchase;
        pendingPurchase = null;
        callback(paid);
    }
}
