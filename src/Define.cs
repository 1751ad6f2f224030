public enum eMAP_KIND
{
    normal,
    event_stage,
}

public enum eGAME_LOGIC
{
    ready,
    play,
    result,
}

public enum eREWARD_TYPE
{
    gold,
    seed,
    user,
    time,
    trap,
    find,
}

public enum eSKILL_KIND
{
    trap,
    time,
    find,
}

/// <summary>
/// Game settings.
/// </summary>
public class Define
{
    public static string review_url = "market://details?id=com.example.hiddenobject";

    // Base skill prices: trap and time are paid in seed, find in gold.
    public int getSkill_trap_need = 100;
    public int getSkill_time_need = 100;
    public int getSkill_find_need = 200;

    // Gold price of the extra character offered on the result panel.
    public int getNeedAddReceive = 500;

    // An event stage replay costs replay_event_count times need_replay_event_gold.
    public int need_replay_event_gold = 300;
    public int replay_event_count = 1;

    // Collected characters that make one stage group level.
    public int stage_group_char_count = 2;
}
