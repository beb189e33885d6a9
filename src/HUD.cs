/*
 * Shows the player's diamond count. BuyDiamond only rewrites that text from PlayerData, and Awake
 * makes this component the shared instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    private static HUD _instance;

    public UISettlement settlement;
    public Text txtDiamond;

    public static HUD instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void BuyDiamond()
    {
        txtDiamond.text = "" + PlayerData.instance.diamond;
    }
}
