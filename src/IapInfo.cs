/// <summary>
/// One purchasable item: its id, current and old price, and what it grants.
/// </summary>
public class IapInfo
{
    public int id;
    public float price;
    public float oldPrice;
    public int gold;
    public int diamond;
    public int noads;
    public int bikeid;
    public int hot;
    public int value;
    public int addpercent;
}
