/*
 * Drives Android in-app purchases and grants their rewards. A caller picks an IapInfo with one of
 * the selection methods and passes it to OnBuyItem, which either buys at once or connects first.
 * The billing events then run purchase, consume and finally InPurchasCallBack, which credits
 * currency, finishes any pending garage or level unlock and closes or reopens panels. The steps
 * share the pending item name and id stored by OnBuyItem, plus a recovering flag and SKU used when
 * the store reports an item as already owned. Start must run before a purchase so the handlers are
 * attached, and Awake loads the purchase configuration from Cfg/Iap.
 */
using UnityEngine;
using ClientCore;
using System.Collections.Generic;
public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Iap ids compared against IapInfo.id; noviceID, doubleCoinID, addKeyID and addLifeId each
    /// select a branch in InPurchasCallBack, and IapNode uses the key and life ids to choose which
    /// count it shows.
    /// </summary>
    public const int noviceID = 21;
    public const int doubleCoinID = 22;
    public const int addKeyID = 23;
    public const int addLifeId = 24;
    public const int carIDFive = 35;
    public const int carIDten = 40;

    /// <summary>
    /// Thresholds for GetPromotionIapInfo: a player below LowGold gold or Lowdiamond diamonds is
    /// steered toward that currency. NeedGold and NeedDiamond also use Lowdiamond as a player-level
    /// threshold.
    /// </summary>
    public const int LowGold = 10000;
    public const int Lowdiamond = 10;

    /// <summary>
    /// Billing response code treated as an already-owned item, which starts RecoverPurchase instead
    /// of the failure callback.
    /// </summary>
    private const int ItemAlreadyOwnedResponse = 7;

    /// <summary>
    /// Set by the first IapManager to wake; later instances leave it unchanged and do not load the
    /// configuration.
    /// </summary>
    private static IapManager _instance;

    /// <summary>
    /// Entries loaded from Cfg/Iap. GetIapInfoWithNeedGold and GetIapInfoWithNeedDiamond read this
    /// list by position (0–4 for gold, 5–9 for diamonds) and return the first entry that covers the
    /// need, so the order of the configuration decides which offer is picked.
    /// </summary>
    public List<IapInfo> _iapInfoList = new List<IapInfo>();

    /// <summary>
    /// True while a product-details request for an already-owned SKU is outstanding;
    /// RecoverPurchase checks it so it never issues a second request. _curRecoverSKU holds the SKU
    /// to consume once that request finishes.
    /// </summary>
    bool _recovering;
    private string _curRecoverSKU = string.Empty;

    /// <summary>
    /// Pending purchase. OnBuyItem keeps the name only when it has to connect first, so
    /// OnBillingConnected can start the purchase. The id is kept on both paths because the consume
    /// and failure callbacks report against it.
    /// </summary>
    string _buyItemName = string.Empty;
    int _buyItemId;

    public static IapManager instance
    {
        get { return _instance; }
    }

    public List<IapInfo> iapInfoList
    {
        get { return _iapInfoList; }
        set { _iapInfoList = value; }
    }

    /// <summary>
    /// Only the first instance registers itself and loads the configuration.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _iapInfoList = Utils.LoadXML<IapInfo>("Cfg/Iap");
        }
    }

    /// <summary>
    /// Wires the billing events into the purchase chain: a finished setup starts a pending
    /// purchase, a purchase is consumed, a finished consume grants the reward, and finished product
    /// retrieval completes a recovery.
    /// </summary>
    void Start()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += AndroidInAppPurchaseManager_ActionProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductConsumed += AndroidInAppPurchaseManager_ActionProductConsumed;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += AndroidInAppPurchaseManager_ActionRetrieveProducsFinished;
    }

    /// <summary>
    /// Completes a recovery. Once product details arrive, the owned SKU is consumed, which raises
    /// ActionProductConsumed and so grants the reward for _buyItemId. The flag is cleared whatever
    /// the result.
    /// </summary>
    void AndroidInAppPurchaseManager_ActionRetrieveProducsFinished(BillingResult obj)
    {
        _recovering = false;
        Debug.Log("Retrieve!");
        if (!string.IsNullOrEmpty(_curRecoverSKU))
        {
            Debug.Log("Retrieve SKU:" + _curRecoverSKU);
            AndroidInAppPurchaseManager.Client.Consume(_curRecoverSKU);
        }
    }

    void AndroidInAppPurchaseManager_ActionProductPurchased(BillingResult result)
    {
        // A successful purchase is consumed right away; the reward is granted only after that
        // consume succeeds.
        if (result.IsSuccess)
        {
            _recovering = false;
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else if (result.Response == ItemAlreadyOwnedResponse)
        {
            // 发现当前商品是已拥有商品，需要做reover取回购买的商品
            RecoverPurchase(result.Purchase.SKU);
            Debug.Log("couseme sku:" + result.Purchase.SKU);
        }
        else
        {
            // Any other response counts as a failed payment and runs the failure branch of
            // InPurchasCallBack for the pending id.
            _recovering = false;
            //购买异常
            instance.InPurchasCallBack(_buyItemId, true);
        }
        Debug.Log("Purchased Response: " + result.Response.ToString() + " " + result.Message);
    }

    void RecoverPurchase(string sku)
    {
        // A second already-owned report that arrives during a recovery is ignored, so only the
        // first SKU is recovered.
        if (_recovering)
            return;
        _recovering = true;
        _curRecoverSKU = sku;
        // The SKU is consumed later, in the retrieval handler, not here.
        AndroidInAppPurchaseManager.Client.RetrieveProducDetails();

    }

    //approve your purchase so item should be provided to user
    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Consuming lets the same SKU be bought again, and the success callback of the consume is
        // what grants the reward.
        AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
    }

    void OnBillingConnected(BillingResult obj)
    {

        // Starts the purchase that OnBuyItem queued while the client was disconnected; an empty
        // name means nothing is pending.
        if (obj.IsSuccess)
        {
            Debug.Log("Connected");
            if (!string.IsNullOrEmpty(_buyItemName))
            {
                AndroidInAppPurchaseManager.Client.Purchase(_buyItemName);
            }
        }
        else
        {
            Debug.Log("Connection failed");
        }
    }

    //consumed finished
    void AndroidInAppPurchaseManager_ActionProductConsumed(BillingResult result)
    {
        // Grants the reward for the id stored by OnBuyItem, not for the consumed SKU. A failed
        // consume only logs; it grants nothing and runs no failure handling.
        if (result.IsSuccess)
        {
            InPurchasCallBack(_buyItemId);
        }
        else
        {
            Debug.Log("Product Purchase Failed" + result.Response.ToString() + " " + result.Message);

        }
    }

    /// <summary>
    /// Linear search that returns the first entry with the id, or null when none matches.
    /// </summary>
    public IapInfo GetIapInfoFromID(int iapID)
    {
        foreach (IapInfo info in _iapInfoList)
        {
            if (info.id == iapID)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first entry at positions 0–4 whose gold covers needgold, or position 4 if none
    /// does. Example: with gold amounts 1000, 5000, 20000, 50000 and 100000, a need of 6000 returns
    /// the third entry and 200000 returns the fifth. The list needs at least five entries.
    /// </summary>
    public IapInfo GetIapInfoWithNeedGold(int needgold)
    {
        for (int i = 0; i <= 4; i++)
        {
            IapInfo info = _iapInfoList[i];
            if (needgold <= info.gold)
            {
                return info;
            }
        }

        return _iapInfoList[4];
    }

    /// <summary>
    /// Same selection over positions 5–9 by diamond amount, falling back to position 9; the list
    /// needs at least ten entries.
    /// </summary>
    public IapInfo GetIapInfoWithNeedDiamond(int needdiamond)
    {
        for (int i = 5; i <= 9; i++)
        {
            IapInfo info = _iapInfoList[i];
            if (needdiamond <= info.diamond)
            {
                return info;
            }
        }

        return _iapInfoList[9];
    }

    /// <summary>
    /// Chooses a gold sale offer (ids 11–13). From level 20 it is always 13. From level 10 it is 12
    /// while canBuyGold12 holds. Otherwise it is the lowest id that is still purchasable, with 13
    /// as the last resort. Example: level 12 with canBuyGold12 false and canBuyGold11 true returns
    /// 11.
    /// </summary>
    IapInfo NeedGold(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(13);
        }
        else
        {
            if (level >= Lowdiamond && PlayerData.instance.canBuyGold12)
            {
                return GetIapInfoFromID(12);
            }
            else
            {
                if (PlayerData.instance.canBuyGold11)
                {
                    return GetIapInfoFromID(11);
                }
                else if (PlayerData.instance.canBuyGold12)
                {
                    return GetIapInfoFromID(12);
                }
                else
                {
                    return GetIapInfoFromID(13);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of NeedGold for the diamond sale offers 14–16, using canBuyDiamond14 and
    /// canBuyDiamond15.
    /// </summary>
    IapInfo NeedDiamond(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(16);
        }
        else
        {
            if (level >= Lowdiamond && PlayerData.instance.canBuyDiamond15)
            {
                return GetIapInfoFromID(15);
            }
            else
            {
                if (PlayerData.instance.canBuyDiamond14)
                {
                    return GetIapInfoFromID(14);
                }
                else if (PlayerData.instance.canBuyDiamond15)
                {
                    return GetIapInfoFromID(15);
                }
                else
                {
                    return GetIapInfoFromID(16);
                }
            }
        }
    }

    /// <summary>
    /// Sizes a gold package by how much gold the player lacks. If the best owned bike's id equals
    /// the vehicle count, the need is the gold cost of that bike's next level in its first
    /// attribute. Otherwise it is the price of the vehicle with the next id. A zero need, or a
    /// missing next level, maps to the smallest package.
    /// </summary>
    public IapInfo GetGoldPackageIapInfo()
    {
        int bestID = VehicleManager.instance.GetBestBikeOfBoughtID();
        VehicleCfgInfo bestBike = VehicleManager.instance.GetVehicleInfo(bestID);
        VehicleInfo bestboughtBike = PlayerData.instance.GetBoughtVehicle(bestID);
        LevelInfo curLevel = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
        int needgold = 0;
        if (bestID == VehicleManager.instance._vehicleInfos.Count)
        {
            int lev = bestboughtBike.attrLevel[0];
            VehicleLevelUpInfo levelUpInfo = VehicleManager.instance.GetLevelUpInfo(bestID, lev + 1);
            if (levelUpInfo != null)
            {
                if (PlayerData.instance.gold < levelUpInfo.consumeGold[0])
                {
                    needgold = levelUpInfo.consumeGold[0] - PlayerData.instance.gold;
                }
            }
        }
        else
        {
            VehicleCfgInfo info = VehicleManager.instance.GetVehicleInfo(bestID + 1);
            if (PlayerData.instance.gold < info.gold)
            {
                needgold = info.gold - PlayerData.instance.gold;
            }
        }
        return GoldPackageNeedGold(needgold);
    }

    /// <summary>
    /// Buckets the shortfall into packages 17–20 by inclusive upper bounds. Example: 112500 returns
    /// 17, 112501 returns 18, and 700000 returns 20.
    /// </summary>
    IapInfo GoldPackageNeedGold(int needGold)
    {
        if (needGold <= 112500)
        {
            return GetIapInfoFromID(17);
        }
        else if (needGold <= 250000)
        {
            return GetIapInfoFromID(18);
        }
        else if (needGold <= 600000)
        {
            return GetIapInfoFromID(19);
        }
        else
        {
            return GetIapInfoFromID(20);
        }
    }

    /// <summary>
    /// Picks the promotion offer. If diamond offers remain and diamonds are low, gold is still
    /// chosen when gold offers remain and gold is also low; otherwise gold offers come before
    /// diamond offers. Returns null only when both canBuyGold and canBuyDiamond are false, which
    /// IapRecommend treats as nothing to show.
    /// </summary>
    public IapInfo GetPromotionIapInfo()
    {
        int curLevel = PlayerExpManager.instance.GetPlayerLevel();

        if (PlayerData.instance.canBuyDiamond && PlayerData.instance.diamond < Lowdiamond)
        {
            if (PlayerData.instance.canBuyGold && PlayerData.instance.gold < LowGold)
            {
                return NeedGold(curLevel);
            }
            else
            {
                return NeedDiamond(curLevel);
            }
        }
        else
        {
            if (PlayerData.instance.canBuyGold)
            {
                return NeedGold(curLevel);
            }
            else if (PlayerData.instance.canBuyDiamond)
            {
                return NeedDiamond(curLevel);
            }
        }

        return null;

    }

    /// <summary>
    /// Tiers the special package by total spent, using inclusive bounds: up to 4.99 gives 25, up to
    /// 9.99 gives 26, and anything higher gives 27.
    /// </summary>
    public IapInfo GetSpecailIapInfo()
    {
        if (PlayerData.instance.totalConsume <= 4.99)
        {
            return GetIapInfoFromID(25);
        }
        else if (PlayerData.instance.totalConsume <= 9.99)
        {
            return GetIapInfoFromID(26);
        }
        else
        {
            return GetIapInfoFromID(27);
        }
    }

    public IapInfo GetChristmasIapInfo()
    {
        return GetIapInfoFromID(28);
    }

    /// <summary>
    /// Sends an analytics event for an open or close action on a package panel; its Count value
    /// comes from ADDPayFailedCountWithIapID for that package.
    /// </summary>
    public void GAPackage(int packageId, string openOrclose, string type)
    {
        Dictionary<string, string> action = new Dictionary<string, string>();
        action["PackageID"] = "" + packageId;
        action["OpenORClose"] = openOrclose;
        action["Type"] = type;
        action["Count"] = "" + PlayerData.instance.ADDPayFailedCountWithIapID(packageId);
        Umeng.Analytics.Event("Package", action);
    }

    /// <summary>
    /// Resolves the store product name from the package id; an id with no case gives an empty name,
    /// which is still passed on.
    /// </summary>
    public void InPurchasing(IapInfo info)
    {
        OnBuyItem(GetProductNameWithID(info.id), info.id);
    }

    /// <summary>
    /// When the client is disconnected, this only connects and queues the name and id, and
    /// OnBillingConnected issues the purchase later. When connected, it buys at once and clears any
    /// queued name so a later connect does not repeat the purchase.
    /// </summary>
    public void OnBuyItem(string itemName, int itemId)
    {
        Debug.Log("buy:" + itemName);
        if (!AndroidInAppPurchaseManager.Client.IsConnected)
        {
            AndroidInAppPurchaseManager.Client.Connect();
            _buyItemName = itemName;
            _buyItemId = itemId;
        }
        else
        {
            _buyItemName = string.Empty;
            AndroidInAppPurchaseManager.Client.Purchase(itemName);
            _buyItemId = itemId;
        }
    }

    /// <summary>
    /// Maps an Iap id to its store product id; ids with no case, such as 29 and 30, return an empty
    /// string.
    /// </summary>
    public string GetProductNameWithID(int id)
    {
        string name = string.Empty;
        switch (id)
        {
            case 1:
                name = "com.racing.motorcycle.rider.coin199";
                break;
            case 2:
                name = "com.racing.motorcycle.rider.coin499";
                break;
            case 3:
                name = "com.racing.motorcycle.rider.coin1999";
                break;
            case 4:
                name = "com.racing.motorcycle.rider.coin4999";
                break;
            case 5:
                name = "com.racing.motorcycle.rider.coin9999";
                break;
            case 6:
                name = "com.racing.motorcycle.rider.cash199";
                break;
            case 7:
                name = "com.racing.motorcycle.rider.cash499";
                break;
            case 8:
                name = "com.racing.motorcycle.rider.cash1999";
                break;
            case 9:
                name = "com.racing.motorcycle.rider.cash4999";
                break;
            case 10:
                name = "com.racing.motorcycle.rider.cash9999";
                break;
            case 11:
                name = "com.racing.motorcycle.rider.salecoin099";
                break;
            case 12:
                name = "com.racing.motorcycle.rider.salecoin299";
                break;
            case 13:
                name = "com.racing.motorcycle.rider.salecoin799";
                break;
            case 14:
                name = "com.racing.motorcycle.rider.salecash099";
                break;
            case 15:
                name = "com.racing.motorcycle.rider.salecash299";
                break;
            case 16:
                name = "com.racing.motorcycle.rider.salecash799";
                break;
            case 17:
                name = "com.racing.motorcycle.rider.coinpack1";
                break;
            case 18:
                name = "com.racing.motorcycle.rider.coinpack2";
                break;
            case 19:
                name = "com.racing.motorcycle.rider.coinpack3";
                break;
            case 20:
                name = "com.racing.motorcycle.rider.coinpack4";
                break;
            case 21:
                name = "com.racing.motorcycle.rider.starter699";
                break;
            case 22:
                name = "com.racing.motorcycle.rider.double499";
                break;
            case 23:
                name = "com.racing.motorcycle.rider.feature199";
                break;
            case 24:
                name = "com.racing.motorcycle.rider.life999";
                break;
            case 25:
                name = "com.racing.motorcycle.rider.package499";
                break;
            case 26:
                name = "com.racing.motorcycle.rider.package999";
                break;
            case 27:
                name = "com.racing.motorcycle.rider.package1499";
                break;
            case 28:
                name = "g7_spba1701077.christmas.099";
                break;
            case 31:
                name = "com.racing.motorcycle.rider.moto1";
                break;
            case 32:
                name = "com.racing.motorcycle.rider.moto2";
                break;
            case 33:
                name = "com.racing.motorcycle.rider.moto3";
                break;
            case 34:
                name = "com.racing.motorcycle.rider.moto4";
                break;
            case 35:
                name = "com.racing.motorcycle.rider.moto5";
                break;
            case 36:
                name = "com.racing.motorcycle.rider.moto6";
                break;
            case 37:
                name = "com.racing.motorcycle.rider.moto7";
                break;
            case 38:
                name = "com.racing.motorcycle.rider.moto8";
                break;
            case 39:
                name = "com.racing.motorcycle.rider.moto9";
                break;
            case 40:
                name = "com.racing.motorcycle.rider.moto10";
                break;
            case 41:
                name = "com.racing.motorcycle.rider.moto11";
                break;
        }


        return name;
    }



    #region

    /// <summary>
    /// 支付回调函数(payFailed : 支付失败的回调)
    /// </summary>
    /// <param name="infoID"></param>
    public void InPurchasCallBack(int infoID, bool payFailed = false)
    {
        // Failure path. Closes whichever offer panel was open and resets every entry-point flag.
        // Then it shows the pay-back window in its failed state, logs a failed PayState event and
        // returns without granting anything.
        if (payFailed)
        {
            //支付特点礼包关闭
            if (PlayerData.instance.isRecommontBuy)
            {
                // ShowWindow is used here to reach the panel's component, which is then closed.
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("RecommenIapPanel");
                iap.GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                PlayerData.instance.isRecommontBuy = false;
            }
            //支付金币礼包失败
            if (PlayerData.instance.isGoldPackageBuy)
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("GoldPackageIapPanel");
                iap.GetGameObject().GetComponent<IapGoldPackage>().OnSetActiveFalse();
                PlayerData.instance.isGoldPackageBuy = false;
            }
            //取消支付标记
            PlayerData.instance.garageBuyGloveKey = false;
            PlayerData.instance.garageIapGetKey = false;
            PlayerData.instance.lvModelIapGetkey = false;
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.skipBuyingDiamond = false;
            //检测是否是三个礼包关闭窗口
            if (infoID == 25 || infoID == 26 || infoID == 27)     //特殊礼包
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
                iap.GetGameObject().GetComponent<UISpeciaIapPanel>().OnSetActiveFalse();
            }
            else if (infoID == noviceID)  //新手礼包
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel");
                iap.GetGameObject().GetComponent<UINoviceIapPanel>().OnSetActiveFalse();
            }
            else if (infoID == 28)//圣诞礼包
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("ChristmasPanellIapPanel");
                iap.GetGameObject().GetComponent<UIChristmasPanel>().OnSetActiveFalse();
            }
            else
            {
                // Closes the generic shop only if it is already open, so a failure started
                // elsewhere does not open it.
                if (TSingleton<UIManagerT>.Singleton.GetWindowActive("IapWindowPanel"))
                {
                    var win = TSingleton<UIManagerT>.Singleton.ShowWindow("IapWindowPanel");
                    win.GetGameObject().GetComponent<IapInfos>().OnSetActiveFalse();
                }
            }
            if (PlayerData.instance.BuyFreeBike)
            {
                var win = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel");
                win.GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
            }
            var panelback = TSingleton<UIManagerT>.Singleton.ShowWindow("PayBackWindowPanel");
            // Runs when the pay-back window is dismissed. A failed free-bike purchase reopens the
            // free-bike offer. Otherwise, on the first cancelled payment, the special package
            // opens with a one-day deadline if firstShowSpecialIapKey is set, and
            // showSpecailPackage is set either way.
            panelback.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(false, () =>
                {
                    //检测是否是赠送的机车的礼包
                    if (PlayerData.instance.BuyFreeBike)
                    {
                        VehicleCfgInfo freeBike = VehicleManager.instance.GetFreeVehicleInfo();
                        var win = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel");
                        win.GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101), freeBike.id, TryFreeBkeState.Buy);
                    }
                    else
                    {
                        PlayerData.instance.totalCancelPayKey++;
                        if (PlayerData.instance.totalCancelPayKey == 1)
                        {
                            if (PlayerData.instance.firstShowSpecialIapKey)
                            {
                                PlayerData.instance.haveSpecailPackage = true;
                                PlayerData.instance.showSpecialIapIcon = true;
                                PlayerData.instance.totalCancelPayKey = 3;
                                PlayerData.instance.totalCancelPayKey = 1;
                                PlayerData.instance.specailPackageTime = System.DateTime.Now.AddDays(1);
                                TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
                            }
                            PlayerData.instance.showSpecailPackage = true;
                        }
                    }
                });
            Dictionary<string, string> failedaction = new Dictionary<string, string>();
            failedaction["Result"] = "Failed";
            failedaction["IapID"] = "" + infoID;
            failedaction["Count"] = "" + PlayerData.instance.ADDPayFailedCountWithIapID(infoID);
            Umeng.Analytics.Event("PayState", failedaction);
            return;
        }
        // Success path. Clears the pending id, credits the package's gold and diamonds, and adds
        // its price to totalConsume, which GetSpecailIapInfo later uses to pick a tier. The unlock
        // blocks below spend from this newly credited gold.
        _buyItemId = 0;
        IapInfo info = GetIapInfoFromID(infoID);
        // Reports the revenue, with gold plus diamonds as the amount bought.
        Umeng.GA.Pay(info.price, Umeng.GA.PaySource.AppStore, infoID + "", 1, info.diamond + info.gold);
        Dictionary<string, string> action = new Dictionary<string, string>();
        action["Result"] = "Success";
        action["IapID"] = "" + infoID;
        action["Count"] = "" + PlayerData.instance.ADDPaySuccessCountWithIapID(infoID);
        Umeng.Analytics.Event("PayState", action);
        PlayerData.instance.gold += info.gold;
        PlayerData.instance.diamond += info.diamond;
        PlayerData.instance.totalGold += info.gold;
        PlayerData.instance.totalDiamond += info.diamond;
        PlayerData.instance.totalConsume += info.price;
        if (PlayerData.instance.garageBuyGloveKey)  //如果是从选择手套支付的入口进来
        {
            GloveCfgInfo glovecfginfo = GloveManager.instance.GetGloveInfo(PlayerData.instance.garageBuyGloveId);    //获取手套信息
            if (glovecfginfo != null)
            {
                GloveCfgInfo boughtglove = PlayerData.instance.GetBoughtGlove(PlayerData.instance.garageBuyGloveId);   //对购买过手套列表检索这个手套
                if (boughtglove != null)   //已购买过这个手套
                {
                    PlayerData.instance.curUseGlove = PlayerData.instance.garageBuyGloveId;   //设置当前手套
                    GarageInfos.instance.RefreshGarageInfos();
                }
                else  //没有购买过。
                {
                    // The glove is bought only if the credited gold now covers its price;
                    // otherwise only the flag is cleared and the gold is kept.
                    if (PlayerData.instance.gold >= glovecfginfo.price)
                    {
                        GaragePanel.instance.PlayUnLockSound();
                        Umeng.GA.Buy(glovecfginfo.name, 1, glovecfginfo.price);
                        PlayerData.instance.BuyGlove(glovecfginfo);
                        PlayerData.instance.curUseGlove = glovecfginfo.id;
                        GarageInfos.instance.RefreshGarageInfos();
                        PlayerData.instance.gold -= glovecfginfo.price;        //减少金币
                        PlayerData.instance.Save();
                    }
                }
            }
            PlayerData.instance.garageBuyGloveKey = false;  //取消购买手套支付的标记
        }

        if (PlayerData.instance.garageIapGetKey)    //如果是从车库入口进来的
        {
            VehicleCfgInfo cfginfo = VehicleManager.instance.GetVehicleInfo(GaragePanel.instance._curId);   //获取解锁机车的信息
            // Completes the garage bike unlock once gold covers it. A key is spent when the player
            // is below the bike's level and holds a key, or when the purchase was the key package.
            // Example: buying id 23 spends one key here and adds one further down, so the count is
            // unchanged.
            if (PlayerData.instance.gold >= cfginfo.gold)
            {
                Umeng.GA.Buy(cfginfo.name, 1, cfginfo.gold);
                PlayerData.instance.Buy(cfginfo);
                GaragePanel.instance.Refresh(GaragePanel.instance._curId);
                PlayerData.instance.gold -= cfginfo.gold;        //减少金币
                if ((PlayerExpManager.instance.GetPlayerLevel() < cfginfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey -= 1;
                }
                PlayerData.instance.Save();
            }
            else
            {
                if (infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey += 1;
                }
            }
            PlayerData.instance.garageIapGetKey = false;    //取消购买机车支付的标记
        }


        if (PlayerData.instance.lvModelIapGetkey)
        {
            // Same completion for a special level model, using the unlock info pending in
            // ShowSpecailLevelModel and the same key rule.
            SpecialLevelModelInfo modelinfo = ShowSpecailLevelModel.instance._unLockInfo;    //获取解锁关卡机车的信息
            if (PlayerData.instance.gold >= modelinfo.gold)
            {
                PlayerData.instance.gold -= modelinfo.gold;        //减少金币
                if ((PlayerExpManager.instance.GetPlayerLevel() < modelinfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey -= 1;
                }
                PlayerData.instance.UnlockSpecilMark(modelinfo.mark);   //解锁
                PlayerData.instance.Save();
                ShowSpecailLevelModel.instance.IapCallRefresh();
            }
            else
            {
                if (infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey += 1;
                }
            }
            PlayerData.instance.lvModelIapGetkey = false;    //取消购买机车支付的标记
        }


        // Any package flagged noads turns ads off, in addition to its other effects.
        if (info.noads == 1)
        {
            PlayerData.instance.noAds = true;
        }
        // Ids from 31 up are bike packages. Together with the novice package, they grant the bike
        // named by info.bikeid. The garage and free-bike entry points also equip that bike, and
        // dismissing the pay-back window shows it.
        if (infoID == noviceID || infoID >= 31)              //如果是新手礼包或机车
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(info.bikeid));
            PlayerData.instance.Save();
            if (infoID == noviceID)
            {
                //如果购买的是新手礼包，修改状态
                PlayerData.instance.noviceIap = false;
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel");
                iap.GetGameObject().GetComponent<UINoviceIapPanel>().OnSetActiveFalse();
            }
            if (PlayerData.instance.garageBuyNovicePacage)
            {
                PlayerData.instance.curUseVehicle = info.bikeid;
                GaragePanel.instance.Refresh(info.bikeid);
                PlayerData.instance.garageBuyNovicePacage = false;
            }
            if (PlayerData.instance.BuyFreeBike)
            {
                PlayerData.instance.curUseVehicle = info.bikeid;
                PlayerData.instance.BuyFreeBike = false;
                var win = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel");
                win.GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
            }
            var panelback = TSingleton<UIManagerT>.Singleton.ShowWindow("PayBackWindowPanel");

            panelback.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, () =>
                {
                    var win = TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike");
                    win.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(info.bikeid, false);
                });

        }
        else
        {
            // Currency packages: when the pay-back window closes, this resumes whichever action
            // asked for diamonds, either the HUD purchase or a level skip.
            var panelback = TSingleton<UIManagerT>.Singleton.ShowWindow("PayBackWindowPanel");

            panelback.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, () =>
                {
                    if (PlayerData.instance.hudIsBuyingDiamond)
                    {
                        HUD.instance.BuyDiamond();
                    }
                    else if (PlayerData.instance.skipBuyingDiamond)
                    {
                        UIManager.instance.hud.settlement.SkipLevel();
                    }
                });
        }

        // Follow-up for each package. A bought special package is hidden and rescheduled:
        // Random.Range(0, 4) returns 0–3, so (r + 2) * 12 gives 24, 36, 48 or 60 hours.
        if (infoID == 25 || infoID == 26 || infoID == 27)     //特殊礼包
        {
            PlayerData.instance.haveSpecailPackage = false;
            PlayerData.instance.showSpecailPackage = false;
            int timehour = (Random.Range(0, 4) + 2) * 12;
            PlayerData.instance.specailPackageTime = System.DateTime.Now.AddHours(timehour);
        }
        else if (infoID == 28)//圣诞礼包
        {
            // Records the purchase in PlayerPrefs under a key that ends with the current year, so
            // it is tracked per year.
            PlayerPrefs.SetInt("MarryChristmasYear" + System.DateTime.Now.Year, 1);
        }
        else if (infoID == doubleCoinID)//双倍礼包
        {
            PlayerData.instance.haveBuyDoubleCoin = true;
            IapInfos.instance.NoDoubleCoinIap();
        }
        else if (infoID == addKeyID)
        {
            PlayerData.instance.unlockMotorKey += 1;
        }
        else if (infoID == addLifeId)
        {
            PlayerData.instance.addMotorLife += 1;
            if (UIController.controlState == UIControlState.Garage)
            {
                GaragePanel.instance.RefreshMotorLife();
            }
        }
        else if ((infoID >= 11 && infoID <= 16))
        {
            if (infoID == 11)
            {
                PlayerData.instance.canBuyGold11 = false;
            }
            else if (infoID == 12)
            {
                PlayerData.instance.canBuyGold11 = false;
                PlayerData.instance.canBuyGold12 = false;
            }
            else if (infoID == 13)
            {
                PlayerData.instance.canBuyGold11 = false;
                PlayerData.instance.canBuyGold12 = false;
                PlayerData.instance.canBuyGold = false;
            }
            else if (infoID == 14)
            {
                PlayerData.instance.canBuyDiamond14 = false;
            }
            else if (infoID == 15)
            {
                PlayerData.instance.canBuyDiamond14 = false;
                PlayerData.instance.canBuyDiamond15 = false;
            }
            else if (infoID == 16)
            {
                PlayerData.instance.canBuyDiamond14 = false;
                PlayerData.instance.canBuyDiamond15 = false;
                PlayerData.instance.canBuyDiamond = false;
            }
            else if (PlayerData.instance.isGoldPackageBuy)
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("GoldPackageIapPanel");
                iap.GetGameObject().GetComponent<IapGoldPackage>().OnSetActiveFalse();
                PlayerData.instance.isGoldPackageBuy = false;
                PlayerData.instance.goldPackageIap = false;
                PlayerData.instance.showgoldPackage = false;
                PlayerData.instance.goldPackageTime = System.DateTime.Now.AddHours(24);
            }
            // Closes the recommendation panel if the purchase came from it; otherwise the
            // promotion entry is removed from the shop.
            if (PlayerData.instance.isRecommontBuy)
            {
                var iap = TSingleton<UIManagerT>.Singleton.ShowWindow("RecommenIapPanel");
                iap.GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                PlayerData.instance.isRecommontBuy = false;
            }
            else
            {
                IapInfos.instance.NoPromotionIap();
            }
        }
    }

    #endregion


}
