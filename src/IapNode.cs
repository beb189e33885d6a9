/*
 * Shows one package as a shop row and starts its purchase through IapManager when its button is
 * clicked. Init must run before the button is used, because the click handler sends the IapInfo
 * stored there. Init picks the promotion icon for sale ids 11–16, toggles the hot, value and
 * no-ads badges, and fills the reward, bonus and price labels. A row whose specailIap matches the
 * key or life id also keeps a live count of owned keys or lives.
 */
using UnityEngine;
using UnityEngine.UI;
public class IapNode : MonoBehaviour
{
    IapInfo _iapInfo;
    public Button buyBtn;
    public Text txtPrice;
    public Text txtGet;
    public Text txtAddPercent;
    public Text txtTotalNum;
    public Image iconImg;
    public Image hotImg;
    public Image valueImg;
    public Image addprecentImg;
    public Image noadsImg;
    public int specailIap;

    public Sprite[] PromotionIapSprites;
    void Start()
    {
        buyBtn.onClick.AddListener(OnEnterIap);
    }

    public void Init(IapInfo iapInfo)
    {
        if (iapInfo.id >= 11 && iapInfo.id <= 13)
        {
            iconImg.sprite = PromotionIapSprites[0];
        }
        else if (iapInfo.id >= 14 && iapInfo.id <= 16)
        {
            iconImg.sprite = PromotionIapSprites[1];
        }
        _iapInfo = iapInfo;
        hotImg.gameObject.SetActive(_iapInfo.hot == 1);
        valueImg.gameObject.SetActive(_iapInfo.value == 1);
        noadsImg.gameObject.SetActive(_iapInfo.noads == 1);
        // Gold takes precedence over diamonds, and a package with neither hides the reward label.
        if (_iapInfo.gold != 0)
        {
            txtGet.text = _iapInfo.gold + "";
        }
        else if (_iapInfo.diamond != 0)
        {
            txtGet.text = _iapInfo.diamond + "";
        }
        else
        {
            txtGet.gameObject.SetActive(false);
        }
        if (_iapInfo.addpercent != 0)
        {
            addprecentImg.gameObject.SetActive(true);
            txtAddPercent.text = "+ " + _iapInfo.addpercent + " %";
        }
        else
        {
            addprecentImg.gameObject.SetActive(false);
        }
        txtPrice.text = "$ " + _iapInfo.price;
    }

    void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_iapInfo);
    }

    void FixedUpdate()
    {
        if (specailIap == IapManager.addKeyID)
        {
            txtTotalNum.text = "" + PlayerData.instance.unlockMotorKey;
        }
        else if (specailIap == IapManager.addLifeId)
        {
            txtTotalNum.text = "" + PlayerData.instance.addMotorLife;
        }
    }
}
