/// <summary>The Christmas package window (ChristmasPanellIapPanel).</summary>
public class UIChristmasPanel : IapOfferWnd
{
    protected override IapInfo GetIapInfo()
    {
        return IapManager.instance.GetChristmasIapInfo();
    }
}
