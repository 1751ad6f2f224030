/*
 * Holds the player's saved state: gold, seed, skill charges, stage progress and collected
 * characters. All of it is read from PlayerPrefs once, when GameInfoMgr is constructed. Each Save
 * writes back under the same keys that Load reads, so a saved game round-trips through them. The
 * stage group level is derived from how many distinct characters are collected.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved data, read back from PlayerPrefs when created.
/// </summary>
public class GameInfoMgr
{
    public GameData gameData = new GameData();
    public CollectData collectData = new CollectData();

    public GameInfoMgr()
    {
        gameData.Load();
        collectData.Load();
    }

    /// <summary>
    /// Starts at 1 and rises by one for each Define.stage_group_char_count collected characters.
    /// </summary>
    public int GetStageGroupLevel()
    {
        // This uses integer division: with the default count of 2, five collected characters give
        // 1 + 5 / 2 = 3, and none give 1.
        return 1 + collectData.getCount / XcSingleton<Define>.Instance.stage_group_char_count;
    }
}

public class GameData
{
    long m_gold = 0;
    long m_seed = 0;
    int m_skill_trap = 0;
    int m_skill_time = 0;
    int m_skill_find = 0;
    int m_stageIdx = 0;

    public long getGold { get { return m_gold; } }
    public long getSeed { get { return m_seed; } }
    public int getSkill_trap { get { return m_skill_trap; } }
    public int getSkill_time { get { return m_skill_time; } }
    public int getSkill_find { get { return m_skill_find; } }
    public int getStageIdx { get { return m_stageIdx; } }

    public void AddGold(long _value) { m_gold += _value; }
    public void AddSeed(long _value) { m_seed += _value; }
    public void AddSkill_trap(int _value) { m_skill_trap += _value; }
    public void AddSkill_time(int _value) { m_skill_time += _value; }
    public void AddSkill_find(int _value) { m_skill_find += _value; }
    public void SetStageIdx(int _index) { m_stageIdx = _index; }

    public void Save()
    {
        // Gold and seed are kept as strings because they are longs, and PlayerPrefs stores only
        // 32-bit ints.
        PlayerPrefs.SetString("gold", m_gold.ToString());
        PlayerPrefs.SetString("seed", m_seed.ToString());
        PlayerPrefs.SetInt("skill_trap", m_skill_trap);
        PlayerPrefs.SetInt("skill_time", m_skill_time);
        PlayerPrefs.SetInt("skill_find", m_skill_find);
        PlayerPrefs.SetInt("stage_idx", m_stageIdx);
    }

    public void Load()
    {
        // A missing key reads as "0"; any stored text that is not a whole number makes long.Parse
        // throw.
        m_gold = long.Parse(PlayerPrefs.GetString("gold", "0"));
        m_seed = long.Parse(PlayerPrefs.GetString("seed", "0"));
        // GetInt without a default returns 0 for a missing key, so a fresh device starts with no
        // charges and stage 0.
        m_skill_trap = PlayerPrefs.GetInt("skill_trap");
        m_skill_time = PlayerPrefs.GetInt("skill_time");
        m_skill_find = PlayerPrefs.GetInt("skill_find");
        m_stageIdx = PlayerPrefs.GetInt("stage_idx");
    }
}

/// <summary>
/// The collected characters, by entity index.
/// </summary>
public class CollectData
{
    List<int> m_list = new List<int>();

    public int getCount { get { return m_list.Count; } }
    public bool IsCollect(int _index) { return m_list.Contains(_index); }

    public void AddCollectData(int _index)
    {
        // Duplicates are dropped, so getCount counts distinct characters.
        if (!IsCollect(_index))
            m_list.Add(_index);
    }

    public void Save()
    {
        // The list is stored as comma-separated indices such as 1,4,7, and an empty list saves an
        // empty string.
        PlayerPrefs.SetString("collect", string.Join(",", m_list));
    }

    public void Load()
    {
        // Clearing first makes a reload replace the list rather than append to it.
        // RemoveEmptyEntries lets an empty or missing value load as no characters.
        m_list.Clear();
        foreach (string index in PlayerPrefs.GetString("collect").Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            m_list.Add(int.Parse(index));
    }
}
