// Stand-in for the Soomla store's asset types (Soomla.Store): plain holders of what the game declares.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public readonly string ProductId;
        public readonly double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class VirtualGood
    {
        public readonly string Name;
        public readonly string Description;
        public readonly string ItemId;
        public readonly PurchaseType PurchaseType;

        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    /// <summary>A good bought once and kept.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>
    /// Empty in this stub; Soomla's VirtualCurrency is a virtual item with a name, a description
    /// and an item id.
    /// </summary>
    public class VirtualCurrency { }

    public class VirtualCurrencyPack { }

    public class VirtualCategory { }
}
