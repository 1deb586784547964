using Soomla.Store;

/// <summary>
/// The campaign purchase, over the store and WonAssets. HasBalance answers from the store: a zero
/// balance means not bought.
/// </summary>
public class PurchaseSystem
{
    /// <summary>
    /// The main menu offers the purchase once per run.
    /// </summary>
    public static bool CanShowPurchaseInMainMenu { get; private set; } = true;

    public PurchaseSystem()
    {
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new WonAssets());
        }
    }

    public bool HasBalance()
    {
        return SoomlaStore.Initialized && StoreInventory.GetItemBalance(WonAssets.NO_ADS_LTVG.ItemId) > 0;
    }

    /// <summary>
    /// Opens the purchase panel over the current menu panel; its Back button hides it again.
    /// </summary>
    public void ShowDialog()
    {
        GuiMs.Instance.PanelCampaignBuy.ShowPanel();
    }

    public void DeactivatePanelOfPurchaseInMainMenu()
    {
        CanShowPurchaseInMainMenu = false;
    }
}
