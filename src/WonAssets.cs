using Soomla;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// This class defines our game's economy, which includes virtual goods,
/// virtual currency and currency packs, virtual categories.
/// </summary>
public class WonAssets : IStoreAssets
{
    /// <summary>
    /// The market product id; it must match the product registered in the store.
    /// </summary>
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "test_buy_campaign_0";


    /// <summary>
    /// A lifetime good is bought once and stays owned. It is sold through the market at 0.99.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
        "No Ads", 						                         // name
        "No More Ads!",									             // description
        "no_ads_1", 									             // item id
        new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 0.99));    // purchase type (Marketplace purchase)

    /** IStoreAssets Implementation **/

    public int GetVersion()
    {
        // Soomla uses this number to detect changed assets, so raise it whenever the goods below
        // change.
        return 1;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        // Empty arrays, never null, are returned for unused asset kinds.
        return new VirtualCurrency[] { };
    }

    public VirtualGood[] GetGoods()
    {
        return new[] { NO_ADS_LTVG };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] { };
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }
}
