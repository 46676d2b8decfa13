/*
 * Connects the game to Google Play billing through AndroidInAppPurchaseManager. Start registers
 * the product IDs, subscribes to the purchase, consume and setup events, and loads the store; once
 * setup succeeds, product details are requested, and when they arrive _isInited is set and owned
 * undo packs are consumed. Purchases of unlock_all, no_ads and skip_ products invoke afterBuyFunc.
 * Undo packs are consumed instead, and their size, parsed from the product ID, goes to
 * afterBuyFuncIntParam or straight to LevelManager. restorePurchases reapplies owned items, and
 * the price getters return placeholders until initialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

//delegate for after buy undopack function
public delegate void AfterBuyFunc();

/// <summary>
/// Receives the undo count parsed from a consumed pack's product ID.
/// </summary>
public delegate void AfterBuyFuncIntParam(int val);

public class IAPManager : MonoBehaviour {
    public static IAPManager Instance;

    /// <summary>
    /// Set only after product details are retrieved; until then the restore and price methods
    /// return early or give placeholders.
    /// </summary>
    private bool _isInited;

    /// <summary>
    /// Called after a successful unlock_all, no_ads or skip_ purchase, and cleared when a purchase
    /// fails.
    /// </summary>
    public AfterBuyFunc afterBuyFunc;

    /// <summary>
    /// When null, a consumed pack credits LevelManager directly; it is cleared when a consume fails
    /// or the pack size is under 10.
    /// </summary>
    public AfterBuyFuncIntParam afterBuyFuncIntParam;

    /// <summary>
    /// Keeps the first instance across scene loads; later copies destroy themselves and return
    /// before claiming Instance.
    /// </summary>
    private void Awake() {
        if (Instance) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    // Use this for initialization
    private void Start() {

        // Products are registered before loadStore is called; the setup result arrives in
        // OnBillingConnected.
        initPurchaseItems();

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
    }


    private IEnumerator loadIAPStore() {
        SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();

        yield return null;
    }

    private void initPurchaseItems()
    {
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("unlock_all");
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("no_ads");

        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("undopack_10");
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("undopack_25");
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("undopack_50");
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("undopack_100");
        SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("undopack_250");

        // Registers skip_2 through skip_199, which is 198 product IDs.
        for (int i = 2; i <= 199; ++i) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct("skip_" + i);
        }

    }

    public void purchase(string SKU) {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);
    }

    public void consume(string SKU) {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
    }

    /// <summary>
    /// Routes a successful purchase by product ID, and IDs matching none of the branches are
    /// ignored. Undo packs are not credited here; their consume result comes back through
    /// OnProductConsumed.
    /// </summary>
    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        string purchaseSKU = purchase.SKU;
        if (purchaseSKU.Equals("unlock_all")) {
            if (afterBuyFunc != null)
                afterBuyFunc();
        }
        else if (purchaseSKU.Equals("no_ads")) {
            if (afterBuyFunc != null)
                afterBuyFunc();
        }
        else if (purchaseSKU.StartsWith("undopack_")) {
            //call consume product for undo packs
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchaseSKU);
        }
        else if (purchaseSKU.StartsWith("skip_"))
        {
            if (afterBuyFunc != null)
                afterBuyFunc();
        }

    }

    private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        string purchaseSKU = purchase.SKU;

        if (purchaseSKU.StartsWith("undopack_"))
        {
            // The prefix undopack_ is nine characters, so undopack_25 yields 25; a non-numeric
            // suffix makes int.Parse throw.
            string undoNum = purchaseSKU.Substring(9);

            int undos = int.Parse(undoNum);
            // Sizes under 10 are discarded without crediting; the registered packs, from 10 to
            // 250, all pass.
            if (undos < 10) {
                afterBuyFuncIntParam = null;
                return;
            }

            AnalyticsManager.sendPurchasePack(undos);
            // A set callback takes over the crediting, and LevelManager.changeUndoQuantity runs
            // only when none is set.
            if (afterBuyFuncIntParam != null)
                afterBuyFuncIntParam(undos);
            else
                LevelManager.Instance.changeUndoQuantity(undos);
        }

    }

    void OnProductPurchased(BillingResult result) {

        if (result.isSuccess) {
            OnProcessingPurchasedProduct(result.purchase);

        }
        else {
            afterBuyFunc = null;
        }

        Debug.Log("Purchased Response: " + result.response.ToString() + " " + result.message);

        /// show "already purchased" window
        if (result.message.ToLower().Contains("item already owned")) {
            UIManager.Instance.showAlreadyUnlockedMsg();
        }
    }

    void OnProductConsumed(BillingResult result) {

        if (result.isSuccess) {
            OnProcessingConsumeProduct(result.purchase);
            
        } else {
            afterBuyFuncIntParam = null;
        }

        Debug.Log("Consume Response: " + result.response.ToString() + " " + result.message);
    }

    private void OnBillingConnected(BillingResult result) {
        // Unsubscribes first so setup is handled once; on failure _isInited stays false and
        // nothing here retries.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess) {
            //invoke callback when applicattion products are retrieved
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;

            //the comand will return array of all products template
            //the loadStore must be called before retrieving products
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
        }
    }

    private void OnRetrieveProductsFinished(BillingResult result) {
        //Event is fired after all plugin API variables were updated
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

        // Marks billing ready and consumes every undo pack still owned, each then credited through
        // OnProductConsumed.
        if (result.isSuccess) {
            _isInited = true;

            restoreUndoPacks();
        }
    }

    /// <summary>
    /// Does nothing before initialization; every owned undo pack in Purchased state is consumed,
    /// and crediting happens when each consume result arrives.
    /// </summary>
    public void restoreUndoPacks() {

        if (!_isInited)
            return;

        foreach (GooglePurchaseTemplate purchase in
                SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Purchases) {
            if (purchase.SKU.StartsWith("undopack_")) {
                if (purchase.state == GooglePurchaseTemplate.PurchaseState.Purchased) {
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
                }
            }
        }
        
    }

    /// <summary>
    /// Reapplies owned items from the inventory; before initialization it shows a not-logged-in
    /// alert instead.
    /// </summary>
    public void restorePurchases() {

        if (!_isInited) {
            UIManager.Instance.showGooglePlayNotLoggedAlert();
            return;
        }

        bool unlockAllPurchased = false;
        // When unlock_all is owned, all levels are unlocked and skip_ purchases are not collected.
        if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("unlock_all"))
        {
            unlockAllPurchased = true;
            checkUnlockAllLevelsOn();
        }
        
        List<int> skipPurchases = new List<int>();

        foreach (GooglePurchaseTemplate purchase in
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Purchases)
        {
            if (purchase.SKU.StartsWith("undopack_"))
            {

                if (purchase.state == GooglePurchaseTemplate.PurchaseState.Purchased)
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
                }

            }

            if (purchase.SKU.Equals("no_ads"))
            {
                if (purchase.state == GooglePurchaseTemplate.PurchaseState.Purchased)
                {
                    checkRemoveAdsOn();
                }
            }

            if (!unlockAllPurchased && purchase.SKU.StartsWith("skip_"))
            {
                //get skipped level
                //should be >= 1 and < 200
                if (purchase.state == GooglePurchaseTemplate.PurchaseState.Purchased)
                {
                    // skip_ is five characters, so skip_37 yields level 37; values outside 1 to
                    // 199 are dropped.
                    string levNum = purchase.SKU.Substring(5);
                    int levNumInt = int.Parse(levNum);
                    if (levNumInt >= 1 && levNumInt < 200) {
                        skipPurchases.Add(levNumInt);
                    }
                }

            }

        }

        // LevelManager is called only when at least one skip purchase was found.
        if (skipPurchases.Count > 0)
        {
            LevelManager.Instance.restoreSkipLevels(skipPurchases);
        }
        
    }

    /// <summary>
    /// Acts only if ads are not already off; it then turns them off and destroys the banner when an
    /// AdManager exists.
    /// </summary>
    private void checkRemoveAdsOn()
    {
        bool removedAds = LevelManager.Instance.isAdFree();
        if (!removedAds)
        {
            LevelManager.Instance.setAdFree();

            //destroy ads
            if (AdManager.Instance != null)
            {
                AdManager.Instance.destroyAdmobBanner();
            }
        }
    }

    private void checkUnlockAllLevelsOn()
    {
        bool unlockAll = LevelManager.Instance.isAllLevelsUnlocked();
        if (!unlockAll)
        {
            LevelManager.Instance.unlockAllLevels();
        }
    }

    /// <summary>
    /// Returns 0 both before initialization and for an ID with no product details.
    /// </summary>
    public float getPriceForPack(string packName) {
        if (!_isInited) {
            return 0;
        }

        var details = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(packName);
        if (details != null) {
            return details.Price;
        }

        return 0.0f;
    }

    /// <summary>
    /// Returns --- before initialization or when the ID has no product details.
    /// </summary>
    public string getLocalizePriceForPack(string packName) {
        if (!_isInited) {
            return "---";
        }

        var details = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(packName);
        if (details != null) {
            //leave only numbers, comma and point from price
            string price = Regex.Replace(details.LocalizedPrice, "[^.,0-9]", string.Empty);
            return price;
        }

        return "---";
    }
}
