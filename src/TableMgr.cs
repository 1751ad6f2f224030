using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Loads the tables from Resources/table once: tab-separated text, a header line first.
/// </summary>
public class TableMgr
{
    public MapTable mapTable = new MapTable();
    public EntityTable entityTable = new EntityTable();
    public StringTable stringTable = new StringTable();
    public List<RewardRecordData> rewardList = new List<RewardRecordData>();
    public List<SelectDataRecord> selectDataList = new List<SelectDataRecord>();

    public TableMgr()
    {
        foreach (string[] row in Load("table/map"))
            mapTable.list.Add(new MapRecord { index = int.Parse(row[0]), type_kind = Parse<eMAP_KIND>(row[1]), type_index = int.Parse(row[2]), star_percent = ParseFloat(row[3]), limit_time = ParseFloat(row[4]) });
        foreach (string[] row in Load("table/entity"))
            entityTable.list.Add(new EntityRecord { index = int.Parse(row[0]), kind = Parse<eMAP_KIND>(row[1]), type_index = int.Parse(row[2]), path = row[3] });
        foreach (string[] row in Load("table/string"))
            stringTable.list[int.Parse(row[0])] = row[1];
        foreach (string[] row in Load("table/reward"))
            rewardList.Add(new RewardRecordData { kind = Parse<eMAP_KIND>(row[0]), type_index = int.Parse(row[1]), star = int.Parse(row[2]), rewardType = Parse<eREWARD_TYPE>(row[3]), amount = int.Parse(row[4]) });
        foreach (string[] row in Load("table/select"))
            selectDataList.Add(new SelectDataRecord { map_index = int.Parse(row[0]), kind = Parse<SelectDataRecord.eKIND>(row[1]), appear_percent = ParseFloat(row[2]) });
    }

    static List<string[]> Load(string _path)
    {
        List<string[]> rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(_path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
                rows.Add(lines[i].TrimEnd('\r').Split('\t'));
        }
        return rows;
    }

    static T Parse<T>(string _text) where T : struct
    {
        return System.Enum.Parse<T>(_text);
    }

    static float ParseFloat(string _text)
    {
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }
}

public class MapRecord
{
    public int index;
    public eMAP_KIND type_kind;
    public int type_index;
    // The played fraction of limit_time (seconds) within which the round keeps three stars.
    public float star_percent;
    public float limit_time;
}

public class MapTable
{
    public List<MapRecord> list = new List<MapRecord>();

    public MapRecord GetRecord(int _index)
    {
        return list.Find(r => r.index == _index);
    }

    /// <summary>
    /// The normal stage that follows _type_index, null after the last.
    /// </summary>
    public MapRecord GetSelectMapRecord(int _type_index)
    {
        return list.Find(r => r.type_kind == eMAP_KIND.normal && r.type_index == _type_index + 1);
    }
}

/// <summary>
/// A collectable character of a stage and the path of its model.
/// </summary>
public class EntityRecord
{
    public int index;
    public eMAP_KIND kind;
    public int type_index;
    public string path;
}

public class EntityTable
{
    public List<EntityRecord> list = new List<EntityRecord>();

    public EntityRecord GetRecord(int _index)
    {
        return list.Find(r => r.index == _index);
    }
}

public class StringTable
{
    public Dictionary<int, string> list = new Dictionary<int, string>();

    public string GetText(int _index)
    {
        string text;
        return list.TryGetValue(_index, out text) ? text : string.Empty;
    }
}

/// <summary>
/// The reward of a stage for a star count.
/// </summary>
public class RewardRecordData
{
    public eMAP_KIND kind;
    public int type_index;
    public int star;
    public eREWARD_TYPE rewardType;
    public int amount;
}

/// <summary>
/// A trap of a stage: it appears when the played fraction of the time passes appear_percent.
/// </summary>
public class SelectDataRecord
{
    public enum eKIND
    {
        ice_1, ice_2, ice_3,
        light_1, light_2, light_3,
        poison_1, poison_2, poison_3,
    };

    public int map_index;
    public eKIND kind;
    public float appear_percent;
    public GameObject icon = null;
}
