/// <summary>The gold package window (GoldPackageIapPanel).</summary>
public class IapGoldPackage : IapOfferWnd
{
    /// <summary>
    /// Offers the gold package item; buying first marks isGoldPackageBuy, then runs the base
    /// class's purchase flow.
    /// </summary>
    protected override IapInfo GetIapInfo()
    {
        return IapManager.instance.GetGoldPackageIapInfo();
    }

    public override void OnEnterIap()
    {
        PlayerData.instance.isGoldPackageBuy = true;
        base.OnEnterIap();
    }
}
