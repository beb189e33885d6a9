/*
 * Promotion window that, when it starts, shows the offer chosen by IapManager.GetPromotionIapInfo
 * with its old and new price and either its gold or its diamond reward. Buying sets
 * isRecommontBuy, so IapManager's callback closes this window on both success and failure. When no
 * offer remains, the window closes itself at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class IapRecommend : WWindow
{
    public Text txtPrice;
    public Text txtOldPrice;
    public Text txtGetGold;
    public Text txtGetDiamond;

    public Image iapBg;

    public GameObject goldObj;
    public GameObject diamondObj;

    IapInfo _iapInfo;

    public Sprite[] PromotionIapSprites;

    public static IapRecommend instance
    {
        get
        {
            // Resolved through TSingletonn rather than a field set in this class.
            return TSingletonn<IapRecommend>.Instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        ShowRecommenIap();
    }



    public void ShowRecommenIap()
    {

        IapInfo iapInfo = IapManager.instance.GetPromotionIapInfo();
        if (iapInfo != null)
        {
            _iapInfo = iapInfo;

            if (iapInfo.id >= 11 && iapInfo.id <= 13)
            {
                iapBg.sprite = PromotionIapSprites[0];
            }
            else if (iapInfo.id >= 14 && iapInfo.id <= 16)
            {
                iapBg.sprite = PromotionIapSprites[1];
            }
            // Gold is shown if present, else diamonds; with neither, both objects keep their
            // current state.
            if (_iapInfo.gold != 0)
            {
                goldObj.SetActive(true);
                diamondObj.SetActive(false);
                txtGetGold.text = _iapInfo.gold + "";
            }
            else if (_iapInfo.diamond != 0)
            {
                goldObj.SetActive(false);
                diamondObj.SetActive(true);
                txtGetDiamond.text = _iapInfo.diamond + "";
            }
            txtOldPrice.text = "$ " + _iapInfo.oldPrice;
            txtPrice.text = "$ " + _iapInfo.price;
        }
        else
        {
            OnSetActiveFalse();
        }

    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
        IapManager.instance.GAPackage(_iapInfo.id, "Close", "Player");
    }

    public void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.isRecommontBuy = true;
        IapManager.instance.InPurchasing(_iapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
