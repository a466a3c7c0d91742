/*
 * Keeps one persistent game object that runs in-app billing through OpenIAB and shows banner,
 * interstitial and rewarded video ads through Appodeal and Chartboost. OnEnable subscribes the
 * billing handlers and starts Chartboost, and Start maps the SKUs, initializes billing once and
 * then initializes Appodeal. Billing results come back as events: billing support triggers an
 * inventory query, whose result fills the cached inventory and the price list read by
 * ConsumeProduct and GetSkuPrice, and each successful purchase raises OnPurchaseSucceedCallBack.
 * The AdsPlacement methods map game moments to one of two interstitial priority orders. A
 * PlayerPrefs "RemoveAds" value of exactly "true" stops banners and interstitials, but not
 * rewarded videos.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using OnePF;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using ChartboostSDK;

/// <summary>
/// Game moments at which an interstitial may be shown; AdsManager answers each one by choosing
/// which ad network to try first.
/// </summary>
public interface AdsPlacement
{
    void OnGamePause();
    void OnGameComplete();
    void OnGameFail();
    void OnMoreGames();
    void OnSettings();
    void OnReplayButton();
    void OnMainMenuButton();
    void OnNextButton();
    void OnLoadingGameplay();
    void OnExit();
}

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener, AdsPlacement
{
    /// <summary>
    /// Subscribers get the reward stored by the last ShowRewardedVideo call, not the amount and
    /// name the ad SDK reports.
    /// </summary>
    public delegate void OnRewardedVideo(int _valueOfReward, string _rewardAmountType);
    public event OnRewardedVideo OnRewardedVideoCallBack;
    
    /// <summary>
    /// Raised with the purchased SKU after a successful purchase, before the inventory is queried
    /// again.
    /// </summary>
    public delegate void OnPurchaseSucceed(string sku);
    public event OnPurchaseSucceed OnPurchaseSucceedCallBack;

    protected static AdsManager _instance = null;

    /// <summary>
    /// Searches the scene only while no instance is cached, so a failed search returns null and is
    /// repeated on the next read.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                
                _instance = (AdsManager)FindObjectOfType(typeof(AdsManager));
            }
            return _instance;
        }
    }


    [Header("Appodeal ID")]
    public string appkey;
    [Header("Chartboost IDs")]
    public string AppID;
    public string AppSignature;

    [Header("Base64 key")]
    public string base64Key;

    /// <summary>
    /// Guards InitializeOpenIAB in Start; billingSupportedEvent also sets it.
    /// </summary>
    private bool _isInitialized;
    [HideInInspector]
    public int rewardAmount;
    /// <summary>
    /// Prices appended in SMG, AK47, M4 order by each successful inventory query; GetSkuPrice reads
    /// indexes 0 to 2.
    /// </summary>
    private List<string> skuDetails = new List<string>();
    [HideInInspector]
    public string rewardAmountType = "rewardType";
    /// <summary>
    /// Last non-null inventory received; ConsumeProduct does nothing while it is null.
    /// </summary>
    private OnePF.Inventory _inventory;

    /// <summary>
    /// Shared by all instances: the first AdsManager to wake survives scene loads, and any later
    /// one destroys its own game object.
    /// </summary>
    private static bool ObjCreated = false;

    void Awake()
    {
        if (!ObjCreated)
        {
            DontDestroyOnLoad(this.gameObject);
            ObjCreated = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable.
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        StartChartboost();
    }
    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        // Added in StartChartboost, which OnEnable calls, so it is removed here to keep one
        // subscription per enable.
        Chartboost.didCloseInterstitial -= Chartboost_didCloseInterstitial;
    }

    void Start()
    {
        // Each SKU maps to the same name for the Google store; these seven are the SKUs queried in
        // billingSupportedEvent.
        OpenIAB.mapSku(Constants.SKU_RemoveAdd, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_RemoveAdd);
        OpenIAB.mapSku(Constants.SKU_CASHPACK4, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_CASHPACK4);
        OpenIAB.mapSku(Constants.SKU_CASHPACK5, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_CASHPACK5);
        OpenIAB.mapSku(Constants.SKU_CASHPACK6, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_CASHPACK6);

        OpenIAB.mapSku(Constants.SKU_SMGPACK, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_SMGPACK);
        OpenIAB.mapSku(Constants.SKU_AK47PACK, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_AK47PACK);
        OpenIAB.mapSku(Constants.SKU_M4PACK, OpenIAB_Android.STORE_GOOGLE, Constants.SKU_M4PACK);

        if (!_isInitialized)
        {
            InitializeOpenIAB();
            _isInitialized = true;
        }

        Appodeal.disableLocationPermissionCheck();

        // Chartboost is turned off inside Appodeal because this class calls the Chartboost SDK
        // directly for its own interstitials.
        Appodeal.disableNetwork("chartboost");
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);

        Appodeal.initialize(appkey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO | Appodeal.BANNER);
        // Makes Appodeal call the IRewardedVideoAdListener methods below on this object.
        Appodeal.setRewardedVideoCallbacks(this);
    }
    private void InitializeOpenIAB()
    {
        // Store key here
        var googleKey = base64Key;
        // Use your base64encoded key here. Your developer console - service and API management - your service - view public key
        var yandexKey = base64Key;
        // Use your yandex base64encoded key here. Your developer console - service and API management - your service - view public key
        var slidemeKey = base64Key;
        // Inventory is not checked during init; Google is the only preferred and available store,
        // and base64Key serves as the Google key.
        var opt = new Options
        {
            checkInventoryTimeoutMs = 60000,
            discoveryTimeoutMs = 10000,
            checkInventory = false,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
            prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, googleKey } }, 
            storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
        };
        // The Yandex and SlideMe entries hold the same base64Key as Google.
        opt.storeKeys[OpenIAB_Android.STORE_YANDEX] = yandexKey;
        opt.storeKeys[OpenIAB_Android.STORE_SLIDEME] = slidemeKey;


        OpenIAB.init(opt);
    }

    /// <summary>
    /// The outcome arrives through purchaseSucceededEvent or purchaseFailedEvent; the developer
    /// payload is empty.
    /// </summary>
    public void PurchaseProduct(string sku)
    {
        OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
    }

    public void ConsumeProduct(string sku)
    {
        // Does nothing until an inventory query has succeeded or when that inventory holds no
        // purchase for the SKU; the outcome arrives through the consume events.
        if (_inventory != null && _inventory.HasPurchase(sku))
        {
            OnePF.OpenIAB.consumeProduct(_inventory.GetPurchase(sku));
        }
    }

    public void QueryInventory(string sku)
    {
        // A success is handled by queryInventorySucceededEvent, which appends three more prices to
        // skuDetails.
        OnePF.OpenIAB.queryInventory(new[] { sku });
    }

    //APPODEALs Call Methods

    /// <summary>
    /// This Function is used to show Appodeal banner on demand...
    /// </summary>
    public void ShowBanner()
    {

        // Only the exact string "true" hides ads; any other stored value lets the banner show.
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }

        if (Appodeal.isLoaded(Appodeal.BANNER))
        {
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }
    }
    /// <summary>
    /// This Function is used to hide Appodeal banner on demand...
    /// </summary>
    public void HideBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }

    /// <summary>
    /// This Function is used to show Appodeal interstitial on demand...
    /// </summary>
    void ShowInterstitial()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }

        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    /// <summary>
    /// Shows rewarded video on demand...
    /// </summary>
    public void ShowRewardedVideo(int reward, string rewardType)
    {
        // The reward and type are stored only when a video is loaded; otherwise nothing is shown
        // and the values from an earlier call stay.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            rewardAmount = reward;
            rewardAmountType = rewardType;
        }
    }

    public bool HasRewardedVideo()
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            return true;
        }
        return false;
    }
    #region Rewarded Video
    public void onRewardedVideoLoaded()
    {

    }
    public void onRewardedVideoFailedToLoad()
    {
    }
    public void onRewardedVideoShown()
    {
    }
    public void onRewardedVideoClosed()
    {
    }

    /// <summary>
    /// The SDK's amount and name are ignored; nothing happens while no one subscribes.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        if (OnRewardedVideoCallBack != null)
        {
            OnRewardedVideoCallBack(rewardAmount, rewardAmountType);
        }

    }
    public void onRewardedVideoClosed(bool Finished)
    {
    }
    #endregion
    /// <summary>
    /// Caches one interstitial and one rewarded video at the default location once the app ID and
    /// signature are set.
    /// </summary>
    private void StartChartboost()
    {
        Chartboost.CreateWithAppId(AppID, AppSignature);
        Chartboost.setAutoCacheAds(true);
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.didCloseInterstitial += Chartboost_didCloseInterstitial;
    }

    /// <summary>
    /// Requests new ads after a close so the next hasInterstitial check can find one.
    /// </summary>
    private void Chartboost_didCloseInterstitial(CBLocation obj)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Debug.Log("CloseChartBoost_Interstitial");
    }

    private void ShowChartBoost_Interstitial()
    {

        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }

        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
            Debug.Log("ShowChartBoost_Interstitial");
        }

    }

    private bool HasChartBoostInterstitial()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries Appodeal first, then falls back to Chartboost through ShowChartBoost_Interstitial,
    /// which checks RemoveAds again.
    /// </summary>
    void SpecialAds_AppodealPriority()
    {

        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }

        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
        else
        {
            ShowChartBoost_Interstitial();
        }
    }
    /// <summary>
    /// Tries Chartboost first and falls back to Appodeal; shows nothing when neither has an ad
    /// ready.
    /// </summary>
    void SpecialAds_ChartboostPriority()
    {

        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }

        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }

    }
    void SpecialAds_RandomPriority()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        // The integer overload excludes the upper bound, so the value is 0 or 1 and each network
        // is picked half the time, with no fallback if the chosen one has no ad.
        int randValue = UnityEngine.Random.Range(0, 2);

        if (randValue == 0)
        {
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }
        }
        else
        {
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                Appodeal.show(Appodeal.INTERSTITIAL);

            }
        }
    }

    /// <summary>
    /// Returns the first collected price of each weapon pack, or "$0.99" while none has been
    /// collected and for every other name; skuName must not be null.
    /// </summary>
    public string GetSkuPrice(string skuName)
    {
        #region Weapon Purchase...
        if (skuName.Equals(Constants.SKU_SMGPACK) && skuDetails.Count > 0)
        {
            return skuDetails[0];
        }
        if (skuName.Equals(Constants.SKU_AK47PACK) && skuDetails.Count > 1)
        {
            return skuDetails[1];
        }
        if (skuName.Equals(Constants.SKU_M4PACK) && skuDetails.Count > 2)
        {
            return skuDetails[2];
        }
        #endregion
        return "$0.99";
    }
    #region Event Handlers

    /// <summary>
    /// Billing is ready, so all seven mapped SKUs are queried for prices and owned purchases.
    /// </summary>
    private void billingSupportedEvent()
    {
        _isInitialized = true;
        Debug.Log("billingSupportedEvent");
        OpenIAB.queryInventory(new[] { Constants.SKU_RemoveAdd, Constants.SKU_CASHPACK4, Constants.SKU_CASHPACK5, Constants.SKU_CASHPACK6, Constants.SKU_SMGPACK, Constants.SKU_AK47PACK, Constants.SKU_M4PACK });
    }

    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// A null result keeps the previous inventory, and prices are still appended from it; two
    /// successful queries leave six entries, of which GetSkuPrice reads the first three.
    /// </summary>
    private void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory != null)
        {
            _inventory = inventory;
        }
        if (_inventory != null)
        {
            if (_inventory.GetSkuDetails(Constants.SKU_SMGPACK) != null)
            {

                skuDetails.Add(_inventory.GetSkuDetails(Constants.SKU_SMGPACK).Price);
            }
            else
            {

                // The "$0.99" placeholder keeps each later pack at its expected index when a pack
                // has no details.
                skuDetails.Add("$0.99");
            }

            if (_inventory.GetSkuDetails(Constants.SKU_AK47PACK) != null)
            {

                skuDetails.Add(_inventory.GetSkuDetails(Constants.SKU_AK47PACK).Price);
            }
            else
            {

                skuDetails.Add("$0.99");
            }
            if (_inventory.GetSkuDetails(Constants.SKU_M4PACK) != null)
            {

                skuDetails.Add(_inventory.GetSkuDetails(Constants.SKU_M4PACK).Price);
            }
            else
            {

                skuDetails.Add("$0.99");
            }

        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    /// <summary>
    /// After subscribers are told, the full inventory is queried again so _inventory holds the new
    /// purchase for ConsumeProduct.
    /// </summary>
    private void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase.Sku);
        if (OnPurchaseSucceedCallBack != null)
        {
            OnPurchaseSucceedCallBack(purchase.Sku);
        }

        OpenIAB.queryInventory();
    }

    private void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
    }

    private void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    #endregion

    #region AdsPlacement
    /// <summary>
    /// Pause, complete, replay, main menu, next and loading use Appodeal first; fail, more games,
    /// settings and exit use Chartboost first.
    /// </summary>
    public void OnGamePause()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnGameComplete()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnGameFail()
    {
        SpecialAds_ChartboostPriority();
    }

    public void OnMoreGames()
    {
        SpecialAds_ChartboostPriority();
    }

    public void OnSettings()
    {
        SpecialAds_ChartboostPriority();
    }

    public void OnReplayButton()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnMainMenuButton()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnNextButton()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnLoadingGameplay()
    {
        SpecialAds_AppodealPriority();
    }

    public void OnExit()
    {
        SpecialAds_ChartboostPriority();
    }
    #endregion
}
