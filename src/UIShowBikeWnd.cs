using UnityEngine.UI;

/// <summary>The window that shows a bike just bought (ShowBike).</summary>
public class UIShowBikeWnd : WWindow
{
    public Text txtName;

    public void ShowCar(int bikeId, bool isTry)
    {
        txtName.text = VehicleManager.instance.GetVehicleInfo(bikeId).name;
    }
}
