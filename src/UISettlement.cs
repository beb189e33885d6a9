using UnityEngine;
using ClientCore;

public class UISettlement : MonoBehaviour
{
    // Pays the level's skip price in diamonds; when short, opens the shop to buy them.
    public void SkipLevel()
    {
        int price = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel).skipDiamond;
        if (PlayerData.instance.diamond >= price)
        {
            PlayerData.instance.diamond -= price;
            PlayerData.instance.curLevel++;
            PlayerData.instance.skipBuyingDiamond = false;
            PlayerData.instance.Save();
        }
        else
        {
            PlayerData.instance.skipBuyingDiamond = true;
            TSingleton<UIManagerT>.Singleton.ShowWindow("IapWindowPanel");
        }
    }
}
