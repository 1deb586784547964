// Stand-in for the Soomla billing store (Soomla.Store): initializes, never buys; balances are 0 unless a test sets one.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static bool Initialized { get; private set; }

        /// <summary>Product ids passed to BuyMarketItem, in order.</summary>
        public static readonly List<string> BuyRequests = new List<string>();

        public static bool Initialize(IStoreAssets storeAssets)
        {
            Initialized = true;
            Debug.Log("[Store] initialized, assets version " + storeAssets.GetVersion());
            return true;
        }

        /// <summary>Records the request; no purchase happens and no event fires.</summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            BuyRequests.Add(productId);
            Debug.Log("[Store] buy requested: " + productId + " (payload " + payload + "), not bought");
        }
    }

    public static class StoreInventory
    {
        private static readonly Dictionary<string, int> Balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId)
        {
            int balance;
            return Balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        public static void SetBalanceForTest(string itemId, int balance)
        {
            Balances[itemId] = balance;
        }
    }
}
