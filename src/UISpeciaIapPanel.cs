/// <summary>The special package window (SpecialIapPanel).</summary>
public class UISpeciaIapPanel : IapOfferWnd
{
    protected override IapInfo GetIapInfo()
    {
        return IapManager.instance.GetSpecailIapInfo();
    }
}
