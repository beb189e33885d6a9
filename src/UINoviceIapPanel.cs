/// <summary>The novice package window (NoviceIapPanel).</summary>
public class UINoviceIapPanel : IapOfferWnd
{
    protected override IapInfo GetIapInfo()
    {
        return IapManager.instance.GetIapInfoFromID(IapManager.noviceID);
    }
}
