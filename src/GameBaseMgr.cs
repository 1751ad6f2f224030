/*
 * Keeps the current stage's map record and changes scenes by name. StartGame looks the record up
 * by its index before loading play, and the play scene reads it back through getMapRecord. Two
 * lookups read the tables: the reward for a star count on a stage, and the first character of a
 * stage not yet collected.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// The current stage and the scene changes.
/// </summary>
public class GameBaseMgr : XcSingleton<GameBaseMgr>
{
    MapRecord m_mapRecord = null;
    public bool isStageClear = false;
    public int rewardCollectIndex = 0;
    public int eventStageGroupIndex = 0;

    public MapRecord getMapRecord
    {
        get { return m_mapRecord; }
    }

    public void StartGame(int _index)
    {
        // GetRecord returns null for an index missing from the map table, which leaves
        // getMapRecord null for the scene that loads next.
        m_mapRecord = XcSingleton<TableMgr>.Instance.mapTable.GetRecord(_index);
        SceneManager.LoadScene("play");
    }

    public void OpenMainScene()
    {
        SceneManager.LoadScene("main");
    }

    public void OpenRoomScene()
    {
        SceneManager.LoadScene("room");
    }

    public void OpenStageRoomScene()
    {
        SceneManager.LoadScene("stage_room");
    }

    public void OpenEventStageScene(int _group)
    {
        eventStageGroupIndex = _group;
        SceneManager.LoadScene("event_stage");
    }

    public static RewardRecordData GetRewardRecordData(int _star, eMAP_KIND _kind, int _type_index)
    {
        // List.Find gives the first record that matches all three keys, in table order, or null
        // when none does.
        return XcSingleton<TableMgr>.Instance.rewardList.Find(r => r.star == _star && r.kind == _kind && r.type_index == _type_index);
    }

    /// <summary>
    /// A character of the stage that is not collected yet, else 0.
    /// </summary>
    public int GetEnableReceiveCollectChar(eMAP_KIND _kind, int _type_index)
    {
        // The search runs in table order, so the first uncollected character with that kind and
        // type_index wins.
        EntityRecord record = XcSingleton<TableMgr>.Instance.entityTable.list.Find(r => r.kind == _kind && r.type_index == _type_index && !XcSingleton<GameInfoMgr>.Instance.collectData.IsCollect(r.index));
        return null == record ? 0 : record.index;
    }
}
