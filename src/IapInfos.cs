/*
 * Fills the shop's tiles at Start: the pack tiles from the first entries of IapManager's list in
 * order, then the promotion, double-coin, key and life tiles from fixed ids. The promotion tile
 * hides when nothing is on promotion, and the double-coin tile hides once that item is owned.
 * NoPromotionIap and NoDoubleCoinIap redo or hide those tiles later.
 */
using UnityEngine;

/// <summary>The shop window (IapWindowPanel).</summary>
public class IapInfos : WWindow
{
    private static IapInfos _instance;

    public IapNode[] packNodes;
    public IapNode promotionNode;
    public IapNode doubleCoinNode;
    public IapNode keyNode;
    public IapNode lifeNode;

    public static IapInfos instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // the gold and diamond packs come first in Cfg/Iap
        for (int i = 0; i < packNodes.Length; i++)
        {
            // iapInfoList needs at least as many items as there are tiles, or the index fails.
            packNodes[i].Init(IapManager.instance.iapInfoList[i]);
        }
        NoPromotionIap();
        doubleCoinNode.Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
        // A player who already bought double coin never sees this tile.
        doubleCoinNode.gameObject.SetActive(!PlayerData.instance.haveBuyDoubleCoin);
        keyNode.specailIap = IapManager.addKeyID;
        keyNode.Init(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
        lifeNode.specailIap = IapManager.addLifeId;
        lifeNode.Init(IapManager.instance.GetIapInfoFromID(IapManager.addLifeId));
    }

    public void NoDoubleCoinIap()
    {
        doubleCoinNode.gameObject.SetActive(false);
    }

    // Shows the promotion now on sale, or hides its tile when there is none.
    public void NoPromotionIap()
    {
        IapInfo info = IapManager.instance.GetPromotionIapInfo();
        promotionNode.gameObject.SetActive(info != null);
        if (info != null)
        {
            promotionNode.Init(info);
        }
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
