/*
 * Mission condition for play time. Each StatisticManager second tick adds one to a per-mission
 * PlayerPrefs counter, and the mission completes when that counter reaches conditionCount hours.
 */
using UnityEngine;

public class SpendTimeInGameMissionCondition : MissionConditionBase
{
    private int secondsCondition;

    public override void Init()
    {
        base.Init();

        // conditionCount is in hours, so a value of 2 gives 7200 ticks.
        secondsCondition = conditionCount*3600;
        StatisticManager.OnSecondTick += ChekoutTimeMission;
    }

    private void ChekoutTimeMission()
    {
        SpendGameTimeInSeconds++;

        if (SpendGameTimeInSeconds >= secondsCondition)
        {
            // Done once: later ticks no longer reach this mission.
            StatisticManager.OnSecondTick -= ChekoutTimeMission;
            StatisticManager.Instance.ResetStatictic();
            // Counts the completion directly rather than through CheckTimesCount.
            CurrentTimes++;
            Done();
        }
    }

    private void OnDestroy()
    {
        StatisticManager.OnSecondTick -= ChekoutTimeMission;
    }

    private int SpendGameTimeInSeconds
    {
        get { return PlayerPrefs.GetInt("SpendTimeInGame" + ID, 0); }
        set { PlayerPrefs.SetInt("SpendTimeInGame" + ID, value); }
    }
}
