/*
 * Shows one bike's name, its price and whether it is bought, plus the player's extra motor lives.
 * Awake makes the latest woken instance the one that instance returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaragePanel : MonoBehaviour
{
    private static GaragePanel _instance;

    public int _curId;
    public Text txtName;
    public Text txtPrice;
    public GameObject boughtObj;
    public Text txtMotorLife;

    public static GaragePanel instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Refresh(int id)
    {
        _curId = id;
        // An id with no config row gives null, and the next line then throws.
        VehicleCfgInfo info = VehicleManager.instance.GetVehicleInfo(id);
        txtName.text = info.name;
        txtPrice.text = "" + info.gold;
        boughtObj.SetActive(PlayerData.instance.GetBoughtVehicle(id) != null);
    }

    public void PlayUnLockSound()
    {
        SoundManger.instance.PlayUnLockSound();
    }

    public void RefreshMotorLife()
    {
        txtMotorLife.text = "" + PlayerData.instance.addMotorLife;
    }
}
