/*
 * At startup, decides whether a daily bonus is due and opens the bonus screen if so. The bonus day
 * counter and the last claim time are kept in PlayerPrefs. The time is stored as DateTime.ToBinary
 * text and read back with FromBinary.
 */
using System;
using CustomTools.Extensions;
using UnityEngine;

public class DailyBonusManager : MonoBehaviour
{
    public static DailyBonusManager Instance = null;

    [SerializeField]
    private GuiDailyBonusScreen guiDailyBonusScreen = null;

    [SerializeField] 
    private DailyBonus[] dailys = new DailyBonus[0];

    private DailyBonus CurrentBonus;

    public DailyBonus[] DailyBonuses
    {
        get { return dailys; }
    }

    public static int REWARD_DURATION = 24;

    public int CurrentDailyBonusNumber
    {
        get { return PlayerPrefs.GetInt("DailyBonusDay", 1); }
        set { PlayerPrefs.SetInt("DailyBonusDay", value); }
    }

    public DateTime LastDailyBonusDatetime
    {
        get
        {
            // The first read seeds DateTime.MinValue, whose year 1 is below any current year, so a
            // new player is due a reward.
            if (!PlayerPrefs.HasKey("LastDailyBonusTime"))
                PlayerPrefs.SetString("LastDailyBonusTime", DateTime.MinValue.ToBinary().ToString());

            return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("LastDailyBonusTime")));
        }
        set { PlayerPrefs.SetString("LastDailyBonusTime", value.ToBinary().ToString()); }
    }

    public bool NeedGetReward
    {
        get
        {
            // True when the stored year is below the current one or its day of year is below
            // today's, and the day counter has not passed the bonus count. For example, with 7
            // bonuses, day 8 stops rewards.
            return 
                (LastDailyBonusDatetime.Year < DateTime.Now.Year || LastDailyBonusDatetime.DayOfYear < DateTime.Now.DayOfYear)
                && CurrentDailyBonusNumber <= DailyBonuses.Length;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (guiDailyBonusScreen == null)
        {
            guiDailyBonusScreen = FindObjectOfType<GuiDailyBonusScreen>();
        }
        if (NeedGetReward)
        {
            guiDailyBonusScreen.SetActive(true);
        }
    }
}
