// A plain stand-in for the OpenIAB billing plug-in: no store is reached. Its one store takes no
// payment, so every purchase fails as unpaid; only the tests can switch it to paid. Each event is
// raised at once, on the caller's thread.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "google";
        public const string STORE_YANDEX = "yandex";
        public const string STORE_SLIDEME = "slideme";
    }

    public class Purchase
    {
        public string Sku;

        public override string ToString()
        {
            return Sku;
        }
    }

    public class SkuDetails
    {
        public string Price;
    }

    public class Inventory
    {
        private readonly Dictionary<string, Purchase> purchases;
        private readonly Dictionary<string, SkuDetails> skuDetails;

        internal Inventory(Dictionary<string, Purchase> purchases, Dictionary<string, SkuDetails> skuDetails)
        {
            this.purchases = purchases;
            this.skuDetails = skuDetails;
        }

        public bool HasPurchase(string sku)
        {
            return purchases.ContainsKey(sku);
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase purchase;
            return purchases.TryGetValue(sku, out purchase) ? purchase : null;
        }

        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails details;
            return skuDetails.TryGetValue(sku, out details) ? details : null;
        }
    }

    public class OpenIAB
    {
        private static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        private static readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
        private static bool billingSupported;

        /// <summary>
        /// Switched by the tests alone; the store answers unpaid otherwise.
        /// </summary>
        internal static bool paid;

        /// <summary>
        /// Lists a price for a store SKU, as the store's console would; until then the store lists none.
        /// </summary>
        public static void setSkuPrice(string storeSku, string price)
        {
            prices[storeSku] = price;
        }

        /// <summary>
        /// The stand-in has the Google store alone, so mappings to other stores are not kept.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
            if (storeName == OpenIAB_Android.STORE_GOOGLE)
            {
                storeSkus[sku] = storeSku;
            }
        }

        /// <summary>
        /// VERIFY_EVERYTHING needs the Google store's public key.
        /// </summary>
        public static void init(Options options)
        {
            string googleKey;
            billingSupported = options.storeKeys.TryGetValue(OpenIAB_Android.STORE_GOOGLE, out googleKey) && !string.IsNullOrEmpty(googleKey);
            if (billingSupported)
            {
                OpenIABEventManager.OnBillingSupported();
            }
            else
            {
                OpenIABEventManager.OnBillingNotSupported("no public key for the Google store, which " + options.verifyMode + " needs");
            }
        }

        public static void queryInventory()
        {
            queryInventory(new string[0]);
        }

        /// <summary>
        /// The inventory holds every purchase the store holds, and the details of each queried SKU
        /// that the store lists a price for.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            if (!billingSupported)
            {
                OpenIABEventManager.OnQueryInventoryFailed("billing is not supported");
                return;
            }
            var skuDetails = new Dictionary<string, SkuDetails>();
            foreach (var sku in skus)
            {
                string price;
                if (prices.TryGetValue(StoreSku(sku), out price))
                {
                    skuDetails[sku] = new SkuDetails { Price = price };
                }
            }
            OpenIABEventManager.OnQueryInventorySucceeded(new Inventory(new Dictionary<string, Purchase>(purchases), skuDetails));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!paid)
            {
                OpenIABEventManager.OnPurchaseFailed(1, "unpaid: the store took no payment for " + sku);
                return;
            }
            var purchase = new Purchase { Sku = sku };
            purchases[sku] = purchase;
            OpenIABEventManager.OnPurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (purchases.Remove(purchase.Sku))
            {
                OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
            }
            else
            {
                OpenIABEventManager.OnConsumePurchaseFailed("the store holds no purchase of " + purchase.Sku);
            }
        }

        private static string StoreSku(string sku)
        {
            string storeSku;
            return storeSkus.TryGetValue(sku, out storeSku) ? storeSku : sku;
        }
    }

    public class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void OnBillingSupported()
        {
            billingSupportedEvent?.Invoke();
        }

        internal static void OnBillingNotSupported(string error)
        {
            billingNotSupportedEvent?.Invoke(error);
        }

        internal static void OnQueryInventorySucceeded(Inventory inventory)
        {
            queryInventorySucceededEvent?.Invoke(inventory);
        }

        internal static void OnQueryInventoryFailed(string error)
        {
            queryInventoryFailedEvent?.Invoke(error);
        }

        internal static void OnPurchaseSucceeded(Purchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void OnPurchaseFailed(int errorCode, string errorMessage)
        {
            purchaseFailedEvent?.Invoke(errorCode, errorMessage);
        }

        internal static void OnConsumePurchaseSucceeded(Purchase purchase)
        {
            consumePurchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void OnConsumePurchaseFailed(string error)
        {
            consumePurchaseFailedEvent?.Invoke(error);
        }
    }
}
