/*
 * Loads the level thresholds of Cfg/PlayerExp once and maps PlayerData's exp to a level.
 */
using System.Collections.Generic;
using System.Linq;
using ClientCore;

public class PlayerExpManager
{
    List<PlayerExpInfo> _expInfos = Utils.LoadXML<PlayerExpInfo>("Cfg/PlayerExp");

    public static PlayerExpManager instance
    {
        get { return TSingleton<PlayerExpManager>.Singleton; }
    }

    // the highest level whose experience the player has reached
    public int GetPlayerLevel()
    {
        // Throws when no row's exp is at or below the player's, because Max of an empty sequence
        // fails.
        return _expInfos.Where(e => e.exp <= PlayerData.instance.exp).Max(e => e.level);
    }
}

public class PlayerExpInfo
{
    public int level;
    public int exp;
}
