/*
 * Loads a set of game tables, each read by CSVReader from a CSV resource into a dictionary of
 * rows, and keeps each table in its own static field. It then turns six of those tables into typed
 * lists of artifact, pet store, lucky pick, shop item, shop gem and world ranking reward entries.
 * LoadDataAll must run first: until then GetList returns null, GetFairyBase and GetWorldBase
 * return unfilled objects, and the public lists stay empty. Cell values arrive as objects and go
 * through ToString and the ObjectTo helpers, which give 0 for text they cannot parse. An empty
 * table calls LoadFail, which sets KiwiDefines.is_hacking.
 */
using JsonFx.Json;
using System;
using System.IO;
using System.Collections.Generic;

public class CSVData : UnityEngine.MonoBehaviour
{
    //Path
    private static string path = "CSV/Table/Fairy Table - ";

    /// <summary>
    /// Each member name is also part of a resource path, because LoadData appends it to path;
    /// KEY.Pet1, for example, reads "CSV/Table/Fairy Table - Pet1". FairyKindToKey and
    /// KeyToFairyKind convert by name, so a member added to KiwiDefines.FAIRY_KIND needs a KEY
    /// member spelled exactly the same.
    /// </summary>
    public enum KEY
    {
        Fairy,
        Pet1,
        Pet2,
        Pet3,
        Pet4,
        World,
        Artifact,
        PetStore,
        LuckyPick,
        ShopItem,
        ShopGem,
        WorldRankingReward,
    }

    //CSVDictionary
    private static Dictionary<string, Dictionary<string, object>> FairyDic = null;   //Fairy Table
    /// <summary>
    /// These fields and FairyDic each hold one parsed table, with the outer key looked up by row
    /// index text and the inner key by column name. Each stays null until LoadData assigns it.
    /// </summary>
    private static Dictionary<string, Dictionary<string, object>> Pet1Dic = null;   //Pet Table
    private static Dictionary<string, Dictionary<string, object>> Pet2Dic = null;   //Pet Table
    private static Dictionary<string, Dictionary<string, object>> Pet3Dic = null;   //Pet Table
    private static Dictionary<string, Dictionary<string, object>> Pet4Dic = null;   //Pet Table
    private static Dictionary<string, Dictionary<string, object>> PetStoreDic = null;  //PetStore Table
    private static Dictionary<string, Dictionary<string, object>> WorldDic = null;  //World Table
    private static Dictionary<string, Dictionary<string, object>> ArtifactDic = null; //Artifact Table
    private static Dictionary<string, Dictionary<string, object>> LuckyPickDic = null; //LuckyPick Table
    private static Dictionary<string, Dictionary<string, object>> ShopItemDic = null;  //ShopItem Table
    private static Dictionary<string, Dictionary<string, object>> ShopGemDic = null;   //ShopGem Table
    private static Dictionary<string, Dictionary<string, object>> WorldRankingRewardDic = null; //WorldRankingReward Table

    /// <summary>
    /// LoadDataAll builds these typed lists once. Until then each one is an empty list, not null.
    /// Entry order follows the source dictionary's enumeration order, not any column.
    /// </summary>
    public static List<ArtifactBase> ArtifactList = new List<ArtifactBase>();   //Artifact Table
    public static List<PetStoreBase> PetStoreList = new List<PetStoreBase>();   //PetStore Table
    public static List<LuckyPickBase> LuckyPickList = new List<LuckyPickBase>();   //LuckyPick Table
    public static List<ShopItemBase> ShopItemList = new List<ShopItemBase>();   //ShopItem Table
    public static List<ShopGemBase> ShopGemList = new List<ShopGemBase>();   //ShopGem Table
    public static List<WorldRankingRewardBase> WorldRankingRewardList = new List<WorldRankingRewardBase>();   //WorldRankingReward Table

    /// <summary>
    /// The flag is set before any table is read, so a second LoadDataAll call returns at once, even
    /// if the first call threw partway through.
    /// </summary>
    private static bool isLoad = false;

    public static CSVData.KEY FairyKindToKey(KiwiDefines.FAIRY_KIND kind)
    {
        // Enum.Parse matches by name, so it throws ArgumentException when the kind's name has no
        // KEY member; the numeric values of the two enums do not need to match.
        return (CSVData.KEY)Enum.Parse(typeof(CSVData.KEY), kind.ToString());
    }

    public static KiwiDefines.FAIRY_KIND KeyToFairyKind(CSVData.KEY kind)
    {
        return (KiwiDefines.FAIRY_KIND)Enum.Parse(typeof(KiwiDefines.FAIRY_KIND), kind.ToString());
    }

    public static void LoadDataAll()
    {
        if (isLoad)
            return;

        isLoad = true;

        LoadData(CSVData.KEY.Fairy);
        LoadData(CSVData.KEY.Pet1);
        LoadData(CSVData.KEY.Pet2);
        LoadData(CSVData.KEY.Pet3);
        LoadData(CSVData.KEY.Pet4);
        LoadData(CSVData.KEY.World);

        LoadData(CSVData.KEY.Artifact);
        LoadData(CSVData.KEY.PetStore);
        LoadData(CSVData.KEY.LuckyPick);
        LoadData(CSVData.KEY.ShopItem);
        LoadData(CSVData.KEY.ShopGem);
        LoadData(CSVData.KEY.WorldRankingReward);

        // All dictionaries must be loaded before these calls, because each list builder reads its
        // table through GetList. If one builder throws, the lists after it keep their earlier
        // contents.
        ArtifactList = GetArtifactList();
        PetStoreList = GetPetStoreList();
        LuckyPickList = GetLuckyPickList();
        ShopItemList = GetShopItemList();
        ShopGemList = GetShopGemList();
        WorldRankingRewardList = GetWorldRankingRewardList();
    }

    static void LoadData(CSVData.KEY key)
    {
        // The member name, such as "World", serves both as the file suffix and as the switch
        // selector.
        string tableName = key.ToString();
        switch (key)
        {
            case CSVData.KEY.Fairy: FairyDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.Pet1: Pet1Dic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.Pet2: Pet2Dic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.Pet3: Pet3Dic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.Pet4: Pet4Dic = CSVReader.ReadForDictionary(path + tableName); break;
            
            case CSVData.KEY.PetStore: PetStoreDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.World: WorldDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.Artifact: ArtifactDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.LuckyPick: LuckyPickDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.ShopItem: ShopItemDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.ShopGem: ShopGemDic = CSVReader.ReadForDictionary(path + tableName); break;
            case CSVData.KEY.WorldRankingReward: WorldRankingRewardDic = CSVReader.ReadForDictionary(path + tableName); break;
        }
    }

    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so any change a caller makes is seen by
    /// every later lookup. Null means the table was never loaded or CSVReader returned null.
    /// </summary>
    public static Dictionary<string, Dictionary<string, object>> GetList(CSVData.KEY key)
    {
        switch (key)
        {
            case CSVData.KEY.Fairy: return FairyDic;
            case CSVData.KEY.Pet1: return Pet1Dic;
            case CSVData.KEY.Pet2: return Pet2Dic;
            case CSVData.KEY.Pet3: return Pet3Dic;
            case CSVData.KEY.Pet4: return Pet4Dic;
            
            case CSVData.KEY.PetStore: return PetStoreDic;
            case CSVData.KEY.World: return WorldDic;
            case CSVData.KEY.Artifact: return ArtifactDic;
            case CSVData.KEY.LuckyPick: return LuckyPickDic;
            case CSVData.KEY.ShopItem: return ShopItemDic;
            case CSVData.KEY.ShopGem: return ShopGemDic;
            case CSVData.KEY.WorldRankingReward: return WorldRankingRewardDic;
        }
        return null;
    }

    /// <summary>
    /// Returns -1 when there is no dictionary, which keeps that case apart from 0 for a loaded but
    /// empty table.
    /// </summary>
    public static int GetListCount(CSVData.KEY key)
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(key);
        if (null != getData)
            return getData.Count;

        return -1;
    }

    /// <summary>
    /// Only sets the global flag and does not stop the caller, so lookups after it carry on with
    /// the empty table.
    /// </summary>
    public static void LoadFail()
    {
        KiwiDefines.is_hacking = true;
    }

    /// <summary>
    /// The key chooses which table to read, so this one method serves Fairy and Pet1 to Pet4. It
    /// always returns a new object: if the table is unloaded or the row is missing, the fields keep
    /// their defaults and key stays unset.
    /// </summary>
    public static FairyBase GetFairyBase(CSVData.KEY key, int index)
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(key);

        FairyBase data = new FairyBase();
        if (null == getData)
            return data;

        if (getData.Count == 0)
            LoadFail();

        // Rows are looked up by the decimal text of the index, so index 12 becomes "12".
        string indexString = index.ToString();

        if (getData.ContainsKey(indexString))
        {
            data.key = key;
            // Every named column must exist in the row, or the dictionary indexer throws
            // KeyNotFoundException. The integer columns go through ObjectToInt, so "2.5" becomes
            // 2, while Chance keeps its fraction through ObjectToFloat.
            data.Grow = ObjectToInt(getData[indexString]["Grow"]);
            data.GrowMax = ObjectToInt(getData[indexString]["GrowMax"]);
            data.Level = ObjectToInt(getData[indexString]["Level"]);
            data.LevelPrice = ObjectToInt(getData[indexString]["LevelPrice"]);
            data.Ability = ObjectToInt(getData[indexString]["Ability"]);
            data.Chance = ObjectToFloat(getData[indexString]["Chance"]);

            data.Texture = getData[indexString]["Texture"].ToString();
            data.Background = getData[indexString]["Background"].ToString();
            data.AbilityKey = getData[indexString]["AbilityKey"].ToString();
        }

        return data;
    }

    /// <summary>
    /// Uses the same lookup rules as GetFairyBase, applied to the World table. NextExp and TotalExp
    /// are read as long, so values beyond int range are kept, but a fractional cell such as "10.5"
    /// gives 0 because ObjectToLong has no float fallback.
    /// </summary>
    public static WorldBase GetWorldBase(int index)
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.World);

        WorldBase data = new WorldBase();
        if (null == getData)
            return data;

        if (getData.Count == 0)
            LoadFail();

        string indexString = index.ToString();

        if (getData.ContainsKey(indexString))
        {
            data.Level = ObjectToInt(getData[indexString]["Level"]);
            data.NextExp = ObjectToLong(getData[indexString]["NextExp"]);
            data.TotalExp = ObjectToLong(getData[indexString]["TotalExp"]);
        }

        return data;
    }

    /// <summary>
    /// 아티펙트 리스트
    /// </summary>
    private static List<ArtifactBase> GetArtifactList()
    {
        // Builds one ArtifactBase for every row, with no filtering. Each row must have every
        // column read below; otherwise the indexer throws and none of the lists in LoadDataAll are
        // reassigned.
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.Artifact);
        List<ArtifactBase> dataList = new List<ArtifactBase>();

        if (getData.Count == 0)
            LoadFail();

        ArtifactBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new ArtifactBase();
            // item.Key indexes back into the same dictionary, so this reads the same row as
            // item.Value.
            data.Kind = getData[item.Key]["Kind"].ToString();
            data.Texture = getData[item.Key]["Texture"].ToString();
            data.PriceKind = getData[item.Key]["PriceKind"].ToString();
            data.Price = ObjectToLong(getData[item.Key]["Price"]);
            data.Grade = ObjectToInt(getData[item.Key]["Grade"]);
            data.BonusStar = ObjectToInt(getData[item.Key]["BonusStar"]);
            data.Key0 = getData[item.Key]["Key0"].ToString();
            data.Key1 = getData[item.Key]["Key1"].ToString();
            data.Key2 = getData[item.Key]["Key2"].ToString();
            data.DescriptionKey = getData[item.Key]["DescriptionKey"].ToString();
            data.Name = getData[item.Key]["Name"].ToString();
            data.Description = getData[item.Key]["Description"].ToString();
            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// 펫 상점 리스트
    /// </summary>
    private static List<PetStoreBase> GetPetStoreList()
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.PetStore);
        List<PetStoreBase> dataList = new List<PetStoreBase>();

        if (getData.Count == 0)
            LoadFail();

        PetStoreBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new PetStoreBase();
            data.Kind = getData[item.Key]["Kind"].ToString();
            // UnLockStar is read as a long, while UnLockWorldLevel and UnLockGem are ints. For
            // fractional text such as "1.5", ObjectToInt truncates to 1, but ObjectToLong gives 0.
            data.UnLockWorldLevel = ObjectToInt(getData[item.Key]["UnLockWorldLevel"]);
            data.UnLockGem = ObjectToInt(getData[item.Key]["UnLockGem"]);
            data.UnLockStar = ObjectToLong(getData[item.Key]["UnLockStar"]);
            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// 럭키 픽 리스트
    /// </summary>
    private static List<LuckyPickBase> GetLuckyPickList()
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.LuckyPick);
        List<LuckyPickBase> dataList = new List<LuckyPickBase>();

        if (getData.Count == 0)
            LoadFail();

        LuckyPickBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new LuckyPickBase();
            data.Index = ObjectToInt(getData[item.Key]["Index"]);
            // Chance is read as an int here, unlike the float Chance in FairyBase, so a cell of
            // "0.5" becomes 0 through ObjectToInt's float fallback.
            data.Chance = ObjectToInt(getData[item.Key]["Chance"]);
            data.RewardKind = getData[item.Key]["RewardKind"].ToString();
            data.RewardCount = ObjectToInt(getData[item.Key]["RewardCount"]);
            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// 상점 아이템 리스트
    /// </summary>
    private static List<ShopItemBase> GetShopItemList()
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.ShopItem);
        List<ShopItemBase> dataList = new List<ShopItemBase>();

        if (getData.Count == 0)
            LoadFail();

        ShopItemBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new ShopItemBase();
            data.ID = ObjectToInt(getData[item.Key]["ID"]);
            // Enum.Parse matches names case-sensitively and throws on text that names no
            // ShopItemBase.KIND member, which ends the whole load.
            data.kind = (ShopItemBase.KIND)Enum.Parse(typeof(ShopItemBase.KIND), getData[item.Key]["Kind"].ToString());
            // The ItemCount column fills item and the Price column fills gem.
            data.item = ObjectToInt(getData[item.Key]["ItemCount"]);
            data.gem = ObjectToInt(getData[item.Key]["Price"]);
            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// 상점 젬 리스트
    /// </summary>
    private static List<ShopGemBase> GetShopGemList()
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.ShopGem);
        List<ShopGemBase> dataList = new List<ShopGemBase>();

        if (getData.Count == 0)
            LoadFail();

        ShopGemBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new ShopGemBase();
            data.ID = ObjectToInt(getData[item.Key]["ID"]);
            // This Kind has to name a ShopGemBase.KIND member, or Enum.Parse throws.
            data.kind = (ShopGemBase.KIND)Enum.Parse(typeof(ShopGemBase.KIND), getData[item.Key]["Kind"].ToString());
            // Here ItemCount fills gem, and Price is kept as raw text in cash rather than parsed
            // as a number; Android_ID and iOS_ID are also stored unparsed.
            data.gem = ObjectToInt(getData[item.Key]["ItemCount"]);
            data.cash = getData[item.Key]["Price"].ToString();
            data.Android_ID = getData[item.Key]["Android_ID"].ToString();
            data.iOS_ID = getData[item.Key]["iOS_ID"].ToString();
            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// 월드랭킹 리워드 리스트
    /// </summary>
    private static List<WorldRankingRewardBase> GetWorldRankingRewardList()
    {
        Dictionary<string, Dictionary<string, object>> getData = GetList(KEY.WorldRankingReward);
        List<WorldRankingRewardBase> dataList = new List<WorldRankingRewardBase>();

        if (getData.Count == 0)
            LoadFail();

        WorldRankingRewardBase data;
        foreach (KeyValuePair<string, Dictionary<string, object>> item in getData)
        {
            data = new WorldRankingRewardBase();
            data.index = ObjectToInt(getData[item.Key]["Index"]);
            // Rank1 and Rank2 fill rank_range1 and rank_range2 exactly as written, and nothing
            // checks their order.
            data.rank_range1 = ObjectToInt(getData[item.Key]["Rank1"]);
            data.rank_range2 = ObjectToInt(getData[item.Key]["Rank2"]);
            // RewardKind must name a WorldRankingRewardBase.KIND member, or Enum.Parse throws.
            data.reward_kind = (WorldRankingRewardBase.KIND)Enum.Parse(typeof(WorldRankingRewardBase.KIND), getData[item.Key]["RewardKind"].ToString());
            data.reward_count = ObjectToInt(getData[item.Key]["RewardCount"]);
            dataList.Add(data);
        }

        return dataList;
    }

    #region Util Code

    /// <summary>
    /// Tries an integer parse first. A zero result, whether parsed or caused by failure, triggers a
    /// float parse that is truncated toward zero: "7" gives 7, "3.9" gives 3, "-2.5" gives -2 and
    /// "abc" gives 0. obj must not be null, because ToString is called on it.
    /// </summary>
    public static int ObjectToInt(object obj)
    {
        int value = 0;
        int.TryParse(obj.ToString(), out value);

        if (value == 0)
        {
            float floatValue = 0;
            if (float.TryParse(obj.ToString(), out floatValue))
                value = (int)floatValue;
        }
        return value;
    }

    public static float ObjectToFloat(object obj)
    {
        float value = 0;
        // Text that cannot be parsed leaves 0.
        float.TryParse(obj.ToString(), out value);
        return value;
    }

    /// <summary>
    /// Unlike ObjectToInt there is no float fallback, so "12.0" or "1e5" gives 0.
    /// </summary>
    public static long ObjectToLong(object obj)
    {
        long value = 0;
        long.TryParse(obj.ToString(), out value);
        return value;
    }

    #endregion
}
