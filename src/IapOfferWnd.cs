/*
 * The base of single-item offer windows. At Start the subclass names its item through GetIapInfo,
 * and the price and gold texts are filled from it. OnEnterIap plays a click and hands the item to
 * IapManager to buy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A window that offers one item: shows it, buys it, closes.</summary>
public abstract class IapOfferWnd : WWindow
{
    public Text txtPrice;
    public Text txtGetGold;

    protected IapInfo _iapInfo;

    protected abstract IapInfo GetIapInfo();

    protected void Start()
    {
        _iapInfo = GetIapInfo();
        txtPrice.text = "$ " + _iapInfo.price;
        txtGetGold.text = _iapInfo.gold + "";
    }

    public virtual void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_iapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
