// Stand-in for the Unibill in-app purchase plugin (Unibill, Unibill.Impl). The store's catalogue
// is Unibiller.Catalogue (the example fills it). Billing answers unpaid: a purchase fails with the
// item asked for, unless a test has set Unibiller.PaidForTests. Completed purchases are counted in
// PlayerPrefs, so they are restored (reported again as completed) at Initialise and by
// restoreTransactions, as Google Play restores on start-up. Every item is non-consumable.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Unibill.Impl;
using UnityEngine;

namespace Unibill.Impl
{
    public enum UnibillState
    {
        SUCCESS,
        SUCCESS_WITH_ERRORS,
        CRITICAL_ERROR,
    }
}

namespace Unibill
{
    public class PurchasableItem
    {
        public PurchasableItem(string id, string localizedPriceString, string isoCurrencySymbol)
        {
            Id = id;
            this.localizedPriceString = localizedPriceString;
            this.isoCurrencySymbol = isoCurrencySymbol;
        }

        public string Id { get; private set; }
        public string localizedPriceString { get; private set; }
        public string isoCurrencySymbol { get; private set; }
        // False for an id the store does not sell.
        public bool AvailableToPurchase { get; internal set; } = true;
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem purchasedItem, string receipt)
        {
            PurchasedItem = purchasedItem;
            Receipt = receipt;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        // Google Play's form: {"json":"<order JSON>","developerPayload":"","signature":"<base64>"}.
        public string Receipt { get; private set; }
    }

    public static class Unibiller
    {
        public static List<PurchasableItem> Catalogue = new List<PurchasableItem>();

        // Only tests set this: it makes purchases go through.
        public static bool PaidForTests;

        static bool _ready;

        public static event Action<UnibillState> onBillerReady;
        public static event Action<PurchasableItem> onPurchaseFailed;
#pragma warning disable CS0067 // never raised: nobody cancels here
        public static event Action<PurchasableItem> onPurchaseCancelled;
#pragma warning restore CS0067
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        // Empty until Initialise.
        public static PurchasableItem[] AllPurchasableItems
        {
            get { return _ready ? Catalogue.ToArray() : new PurchasableItem[0]; }
        }

        public static PurchasableItem[] AllNonConsumablePurchasableItems { get { return AllPurchasableItems; } }

        // runtimeProducts, when given, join the catalogue.
        public static void Initialise(List<PurchasableItem> runtimeProducts)
        {
            if (runtimeProducts != null) Catalogue.AddRange(runtimeProducts);
            _ready = true;
            if (onBillerReady != null) onBillerReady(Catalogue.Count > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
            restoreTransactions();
        }

        public static void initiatePurchase(string productId)
        {
            PurchasableItem item = Array.Find(AllPurchasableItems, i => i.Id == productId)
                ?? new PurchasableItem(productId, string.Empty, string.Empty) { AvailableToPurchase = false };
            if (!PaidForTests || !item.AvailableToPurchase)
            {
                Debug.Log("Unibill: purchase of " + productId + " failed (unpaid)");
                if (onPurchaseFailed != null) onPurchaseFailed(item);
                return;
            }
            PlayerPrefs.SetInt(CountKey(item), GetPurchaseCount(item) + 1);
            Debug.Log("Unibill: purchased " + productId);
            if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, Receipt(item)));
        }

        public static void restoreTransactions()
        {
            foreach (PurchasableItem item in AllPurchasableItems)
            {
                if (GetPurchaseCount(item) > 0 && onPurchaseCompleteEvent != null)
                {
                    onPurchaseCompleteEvent(new PurchaseEvent(item, Receipt(item)));
                }
            }
        }

        public static int GetPurchaseCount(PurchasableItem item) { return PlayerPrefs.GetInt(CountKey(item)); }

        static string CountKey(PurchasableItem item) { return "Unibill.purchases." + item.Id; }

        // The order JSON is signed with a SHA-256 digest in place of the store's key.
        static string Receipt(PurchasableItem item)
        {
            string order = "{\"orderId\":\"local." + item.Id + "." + GetPurchaseCount(item) + "\",\"productId\":\"" + item.Id + "\",\"purchaseState\":0}";
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(order)));
            return "{\"json\":\"" + order.Replace("\"", "\\\"") + "\",\"developerPayload\":\"\",\"signature\":\"" + signature + "\"}";
        }
    }
}
