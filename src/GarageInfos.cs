/*
 * Shows the name of the glove in use, empty when no glove row has that id, and the player's gold,
 * both reread from PlayerData on each RefreshGarageInfos.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageInfos : MonoBehaviour
{
    private static GarageInfos _instance;

    public Text txtGlove;
    public Text txtGold;

    public static GarageInfos instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void RefreshGarageInfos()
    {
        GloveCfgInfo glove = GloveManager.instance.GetGloveInfo(PlayerData.instance.curUseGlove);
        txtGlove.text = glove == null ? "" : glove.name;
        txtGold.text = "" + PlayerData.instance.gold;
    }
}
