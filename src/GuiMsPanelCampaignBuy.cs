/*
 * Campaign purchase panel backed by the Soomla store. Purchase buys a market item only when the
 * store is initialized and the owned balance is zero. When the item is owned, the text becomes a
 * thank-you and the Purchase button is hidden when the panel is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuiMsPanelCampaignBuy : GuiPanel
{
    public Text DialogText;
    public Button BtnBack, BtnPurchase;

    protected override void Awake()
    {
        base.Awake();
        BtnBack.onClick.AddListener(
            () => ClickWithoutBlockCallback(delegate
            {
                HidePanel();
            }));

        BtnPurchase.onClick.AddListener(() => ClickWithoutBlockCallback(() =>
        {
            if (Soomla.Store.SoomlaStore.Initialized && Soomla.Store.StoreInventory.GetItemBalance(WonAssets.NO_ADS_LTVG.ItemId) == 0)
            {
                Soomla.Store.SoomlaStore.BuyMarketItem("test_buy_campaign_0", "test321");
            }
        }));
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // While the store is not initialized yet, this takes the else branch and keeps Purchase
        // visible.
        if (Soomla.Store.SoomlaStore.Initialized && Soomla.Store.StoreInventory.GetItemBalance(WonAssets.NO_ADS_LTVG.ItemId) > 0)
        {
            DialogText.text = "Thank you";
            BtnPurchase.gameObject.SetActive(false);
        }
        else
        {
            BtnPurchase.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Polls once per frame until the store initializes, then sets the thank-you text if the item
    /// is owned, which covers a store that becomes ready only after startup.
    /// </summary>
    private IEnumerator Start()
    {
        while (Soomla.Store.SoomlaStore.Initialized == false)
            yield return null;
        if (Soomla.Store.StoreInventory.GetItemBalance(WonAssets.NO_ADS_LTVG.ItemId) > 0)
        {
            DialogText.text = "Thank you";
        }
    }
}
