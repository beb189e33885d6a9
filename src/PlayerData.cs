/*
 * Holds the player's saved state as one lazily made instance. The first read of instance rebuilds
 * it from the JSON string stored under PlayerData in PlayerPrefs, or makes a fresh one that owns
 * the starting bike. Save writes every public field, lists and dictionaries included, back as
 * JSON. The other methods record bought bikes, gloves, marks and pay counts, and look them up.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>The player's saved state, kept in PlayerPrefs.</summary>
public class PlayerData
{
    const string SaveKey = "PlayerData";
    /// <summary>
    /// IncludeFields makes System.Text.Json read and write public fields, which it skips by
    /// default.
    /// </summary>
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };
    private static PlayerData _instance;

    public int gold;
    public int diamond;
    public int totalGold;
    public int totalDiamond;
    public float totalConsume;
    public int exp;
    public int curLevel = 1;
    /// <summary>
    /// A fresh player starts at level 1 and owns bike 1, bought in the constructor.
    /// </summary>
    public int curUseVehicle = 1;
    public int curUseGlove;
    public int garageBuyGloveId;
    public int unlockMotorKey;
    public int addMotorLife;
    public int totalCancelPayKey;
    public System.DateTime specailPackageTime;
    public System.DateTime goldPackageTime;

    public bool canBuyGold = true, canBuyGold11 = true, canBuyGold12 = true;
    public bool canBuyDiamond = true, canBuyDiamond14 = true, canBuyDiamond15 = true;
    public bool noviceIap = true;
    public bool firstShowSpecialIapKey = true;
    public bool isRecommontBuy, isGoldPackageBuy, goldPackageIap, showgoldPackage;
    public bool garageBuyGloveKey, garageIapGetKey, garageBuyNovicePacage, lvModelIapGetkey;
    public bool hudIsBuyingDiamond, skipBuyingDiamond, BuyFreeBike;
    public bool haveSpecailPackage, showSpecialIapIcon, showSpecailPackage;
    public bool noAds, haveBuyDoubleCoin;

    public List<VehicleInfo> vehicles = new List<VehicleInfo>();
    public List<int> gloves = new List<int>();
    public List<int> specialMarks = new List<int>();
    public Dictionary<int, int> paySuccessCounts = new Dictionary<int, int>();
    public Dictionary<int, int> payFailedCounts = new Dictionary<int, int>();

    public static PlayerData instance
    {
        get
        {
            if (_instance == null)
                _instance = PlayerPrefs.HasKey(SaveKey) ? JsonSerializer.Deserialize<PlayerData>(PlayerPrefs.GetString(SaveKey), jsonOptions) : new PlayerData();
            return _instance;
        }
    }

    public PlayerData()
    {
        // Cfg/Vehicle must hold bike 1, or Buy receives null and throws.
        Buy(VehicleManager.instance.GetVehicleInfo(curUseVehicle));
    }

    public void Save()
    {
        PlayerPrefs.SetString(SaveKey, JsonSerializer.Serialize(this, jsonOptions));
    }

    public void Buy(VehicleCfgInfo info)
    {
        // One upgrade level per attribute, each starting at 0: a bike with three maxAttr values
        // gets attrLevel {0, 0, 0}. Buying the same bike twice adds a second entry.
        vehicles.Add(new VehicleInfo { id = info.id, attrLevel = new int[info.maxAttr.Length] });
    }

    public VehicleInfo GetBoughtVehicle(int id)
    {
        // Null when the bike was never bought.
        return vehicles.Find(v => v.id == id);
    }

    public void BuyGlove(GloveCfgInfo info)
    {
        gloves.Add(info.id);
    }

    public GloveCfgInfo GetBoughtGlove(int id)
    {
        // Gives the config only for an owned glove; an owned id with no config row still gives
        // null.
        return gloves.Contains(id) ? GloveManager.instance.GetGloveInfo(id) : null;
    }

    public void UnlockSpecilMark(int mark)
    {
        specialMarks.Add(mark);
    }

    public int ADDPaySuccessCountWithIapID(int id)
    {
        return AddCount(paySuccessCounts, id);
    }

    public int ADDPayFailedCountWithIapID(int id)
    {
        return AddCount(payFailedCounts, id);
    }

    int AddCount(Dictionary<int, int> counts, int id)
    {
        int count;
        // A missing id leaves count at 0, so the first call stores and returns 1, and the next
        // returns 2.
        counts.TryGetValue(id, out count);
        counts[id] = count + 1;
        return count + 1;
    }
}
