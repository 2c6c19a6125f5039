/*
 * Connects purchases to the Google billing plugin. Init subscribes to billing events and starts
 * the plugin. Once billing is supported, it requests product data for every achievement that has a
 * product ID plus the remove-ads product, and purchases can only run after that request returns a
 * list. Every owned or newly bought product goes through UnlockPurchase, which either hides ads or
 * completes the matching achievement. The two static dispatchers announce when a purchase starts
 * and how it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class IAPAdapter {
    public static readonly string ANDROID_PUBLIC_KEY =
        "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    /// <summary>
    /// Dispatched with true or false when a purchase callback reports success or failure.
    /// </summary>
    public static EventDispatcher OnPurchaseComplete = new EventDispatcher();
    /// <summary>
    /// Dispatched with no arguments just before a purchase is sent to the store.
    /// </summary>
    public static EventDispatcher OnPurchaseRequestStarted = new EventDispatcher();

    /// <summary>
    /// Set only when a product data request returns a non-null list; BuyProduct refuses to buy
    /// until then.
    /// </summary>
    private static bool _requestedData = false;
    /// <summary>
    /// Remembers a RetreaveIAPs call made before product data arrived, so OnRequestComplete can run
    /// it afterwards.
    /// </summary>
    private static bool _retreave = false;

    public static bool RequestedData {
        get { return _requestedData; }
    }

    public static void Init() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

        IAP.init(ANDROID_PUBLIC_KEY);
    }

    private static void billingSupportedEvent() {
        RequestProductData();
    }

    private static void billingNotSupportedEvent(string error) {
    }


    /// <summary>
    /// Unlocks only purchases in the Purchased state; the skus list is not used.
    /// </summary>
    static private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
        foreach (var item in purchases) {
            if (item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
                UnlockPurchase(item.productId);
            }
        }
    }

    static private void queryInventoryFailedEvent(string error) {
    }


    private static void RequestProductData() {
        List<string> products = new List<string>();

        foreach (MyAchievement achievement in DataManager.Achievements.Values) {
            if (!string.IsNullOrEmpty(achievement.ProductID)) {
                products.Add(achievement.ProductID);
            }
        }

        products.Add(Const.PROD_ANDROID_REMOVEADS);

        IAP.requestProductData(new string[0], products.ToArray(), OnRequestComplete);
    }

    private static void OnRequestComplete(List<IAPProduct> listProducts) {
        if (listProducts == null) {
            return;
        }
        _requestedData = true;
        if (_retreave) {
            RetreaveIAPs();
        }
    }

    /// <summary>
    /// If product data is not loaded yet, Init runs and the restore waits until OnRequestComplete
    /// calls this method again; otherwise owned items are unlocked at once.
    /// </summary>
    public static void RetreaveIAPs() {
        if (!_requestedData) {
            _retreave = true;
            IAPAdapter.Init();
            return;
        }

        RestoreTransactions();
    }


    private static void RestoreTransactions(string productIdentifier = "") {
        for (int i = 0; i < IAP.androidPurchasedItems.Count; i++) {
            GooglePurchase gp = IAP.androidPurchasedItems[i];
            UnlockPurchase(gp.productId);
        }
    }


    private static void UnlockPurchase(string productIdentifier) {
        string ID = Const.PROD_ANDROID_REMOVEADS;
        if (productIdentifier == ID) {
            DataManager.Instance.HideAds();
        } else {
            // Any other product ID is looked up as an achievement, and that achievement's
            // GameServiceID is reported complete.
            MyAchievement ach = DataManager.Instance.GetAchievementByProductID(productIdentifier);
            DataManager.Instance.ReportComplete(ach.GameServiceID);
        }
    }


    /// <summary>
    /// Returns false without buying when product data is not loaded yet, after starting a new
    /// request, so the caller can try again later. True only means the purchase was sent; the
    /// result arrives later through OnPurchaseComplete.
    /// </summary>
    static private bool BuyProduct(string productID) {
        if (!_requestedData) {
            RequestProductData();
            return false;
        }

        OnPurchaseRequestStarted.Dispatch();

        string productId = productID;

        IAP.purchaseNonconsumableProduct(productId, (didSucceed, error) => {
            Utils.Log("purchasing NON CONSUMABLE product " + productId + " result: " + didSucceed);

            // On failure it logs an analytics event with the store's error and dispatches false,
            // and nothing is unlocked.
            if (!didSucceed) {
                var evt = new Dictionary<string, object>() {
                    {"errorMsg", error}, {"productID", productID}
                };
                UnityAnalytics.CustomEvent(Const.ERROR_PURCHASE_FAIL, evt);

                OnPurchaseComplete.Dispatch(false);
            } else {
                Utils.Log("purchase SUCCESS " + productID);
                UnlockPurchase(productId);

                var evt = new Dictionary<string, object>() {
                    {"productID", productID}
                };
                UnityAnalytics.CustomEvent(Const.PURCHASE_SUCCEED, evt);

                OnPurchaseComplete.Dispatch(true);
            }
        });
        return true;
    }


    public static bool BuySkin(string productID, string achievementID) {
        Utils.Log("Request buy skin: " + productID);
        return BuyProduct(productID);
    }

    public static bool BuyRemoveAds() {
        string productId = string.Empty;
        productId = Const.PROD_ANDROID_REMOVEADS;
        Utils.Log("Request buy Remove ADs : " + productId);

        return BuyProduct(productId);
    }
}
