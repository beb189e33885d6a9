/*
 * Loads Cfg/Level once and gives the first level row of a group, or null when no row has that
 * group.
 */
using System.Collections.Generic;
using ClientCore;

public class LevelManager
{
    List<LevelInfo> _levelInfos = Utils.LoadXML<LevelInfo>("Cfg/Level");

    public static LevelManager instance
    {
        get { return TSingleton<LevelManager>.Singleton; }
    }

    public LevelInfo GetLevelFromGroup(int group)
    {
        return _levelInfos.Find(l => l.group == group);
    }
}

public class LevelInfo
{
    public int group;
    public int skipDiamond;
}
