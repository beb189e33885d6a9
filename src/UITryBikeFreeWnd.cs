using UnityEngine.UI;

public enum TryFreeBkeState
{
    Buy
}

/// <summary>The window that offers a bike to buy (TryBikeFreeWindowPanel).</summary>
public class UITryBikeFreeWnd : WWindow
{
    public Text txtTitle;
    public Text txtDesc;
    public Text txtBtn;
    public Text txtBike;

    int _bikeId;

    public void ShowCar(string title, string desc, string btn, int bikeId, TryFreeBkeState state)
    {
        txtTitle.text = title;
        txtDesc.text = desc;
        txtBtn.text = btn;
        txtBike.text = VehicleManager.instance.GetVehicleInfo(bikeId).name;
        _bikeId = bikeId;
    }

    // Buys the bike item (31 and up) that gives this bike.
    public void OnEnterIap()
    {
        PlayerData.instance.BuyFreeBike = true;
        IapManager.instance.InPurchasing(IapManager.instance.iapInfoList.Find(i => i.id >= 31 && i.bikeid == _bikeId));
    }

    public void OnActiveFalse()
    {
        OnDestroy();
    }
}
