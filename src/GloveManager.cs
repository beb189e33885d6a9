/*
 * Loads the glove rows of Cfg/Glove once and finds one by id; it gives null when none matches, and
 * the first of equal ids wins.
 */
using System.Collections.Generic;
using ClientCore;

public class GloveManager
{
    List<GloveCfgInfo> _gloveInfos = Utils.LoadXML<GloveCfgInfo>("Cfg/Glove");

    public static GloveManager instance
    {
        get { return TSingleton<GloveManager>.Singleton; }
    }

    public GloveCfgInfo GetGloveInfo(int id)
    {
        return _gloveInfos.Find(g => g.id == id);
    }
}

public class GloveCfgInfo
{
    public int id;
    public string name;
    public int price;
}
