/*
 * Loads the daily prize rows of Cfg/DailyPrize, each a day with its gold and diamonds, once, when
 * the shared instance is first read.
 */
using System.Collections.Generic;
using ClientCore;

public class DailyPrizeManager
{
    public List<DailyPrizeItem> dailyPrizeList = Utils.LoadXML<DailyPrizeItem>("Cfg/DailyPrize");

    public static DailyPrizeManager instance
    {
        get { return TSingleton<DailyPrizeManager>.Singleton; }
    }
}

public class DailyPrizeItem
{
    public int day;
    public int gold;
    public int diamond;
}
