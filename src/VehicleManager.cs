/*
 * Loads the bike rows and the level-up cost rows once, when the shared instance is first read, and
 * answers lookups on them. It finds a bike by id, a level-up row by bike and level, the highest
 * bike id owned, the bike an item gives, and the top value of one attribute over all bikes.
 */
using System.Collections.Generic;
using System.Linq;
using ClientCore;

/// <summary>The bikes of Cfg/Vehicle (ids 1..N) and their level-up costs.</summary>
public class VehicleManager
{
    public List<VehicleCfgInfo> _vehicleInfos = Utils.LoadXML<VehicleCfgInfo>("Cfg/Vehicle");
    List<VehicleLevelUpInfo> _levelUpInfos = Utils.LoadXML<VehicleLevelUpInfo>("Cfg/VehicleLevelUp");

    public static VehicleManager instance
    {
        get { return TSingleton<VehicleManager>.Singleton; }
    }

    public VehicleCfgInfo GetVehicleInfo(int id)
    {
        return _vehicleInfos.Find(v => v.id == id);
    }

    public int GetBestBikeOfBoughtID()
    {
        // Throws if the player owns no bike; a new PlayerData starts with bike 1.
        return PlayerData.instance.vehicles.Max(v => v.id);
    }

    // null past the top level
    public VehicleLevelUpInfo GetLevelUpInfo(int id, int level)
    {
        return _levelUpInfos.Find(l => l.id == id && l.level == level);
    }

    // the bike that the item carIDFive gives
    public VehicleCfgInfo GetFreeVehicleInfo()
    {
        return GetVehicleInfo(IapManager.instance.GetIapInfoFromID(IapManager.carIDFive).bikeid);
    }

    public float GetMaxAttributeFromALL(int attr)
    {
        // attr indexes each bike's maxAttr, so every bike row needs at least attr + 1 values.
        return _vehicleInfos.Max(v => v.maxAttr[attr]);
    }
}

public class VehicleCfgInfo
{
    public int id;
    public string name;
    public int gold;
    public int level;
    public float[] maxAttr;
}

public class VehicleInfo
{
    public int id;
    public int[] attrLevel;
}

public class VehicleLevelUpInfo
{
    public int id;
    public int level;
    public int[] consumeGold;
}
