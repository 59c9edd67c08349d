/*
 * Purchase handling contract: a handler validates SKUs, supplies an Android public key and
 * receives finished results. Each result exposes a product id and FinishPurchase.
 */
#region

using UnityEngine;

#endregion

namespace GoogleMobileAds.Api {
    // Platform specific Purchase event handling API.
    public interface IInAppPurchaseHandler {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult {
        void FinishPurchase();

        string ProductId { get; }
    }
}
