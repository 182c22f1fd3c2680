using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's named analytics events.
/// </summary>
public class AnalyticsManager
{
    private static AnalyticsManager instance;

    /// <summary>
    /// Created on first access.
    /// </summary>
    public static AnalyticsManager Instance => instance ?? (instance = new AnalyticsManager());

    public void LogNewHighScore(int points)
    {
        Send("new_high_score", "points", points);
    }

    public void LogGameOver(int points, GameOverReason reason, string tailName)
    {
        Send("game_over", "points", points, "reason", reason.ToString(), "tail_name", tailName);
    }

    public void LogBoatChoosed(Boat boat)
    {
        Send("boat_chosen", "boat_number", boat.Number);
    }

    public void LogAnchorsForRewardedAd()
    {
        Send("anchors_for_rewarded_ad");
    }

    public void LogOfferContinueForRewardedAd(bool accepted)
    {
        Send("offer_continue_for_rewarded_ad", "accepted", accepted);
    }

    public void LogDailyBonusCompleted(int day)
    {
        Send("daily_bonus_completed", "day", day);
    }

    public void LogGiftGranted(int giftNumber)
    {
        Send("gift_granted", "gift_number", giftNumber);
    }

    public void LogMissionCompleted(int missionId)
    {
        Send("mission_completed", "mission_id", missionId);
    }

    public void LogMissionClaimed(int missionId)
    {
        Send("mission_claimed", "mission_id", missionId);
    }

    /// <summary>
    /// Takes the event's values as name, value pairs.
    /// </summary>
    private static void Send(string eventName, params object[] namesAndValues)
    {
        var data = new Dictionary<string, object>();
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            data.Add((string)namesAndValues[i], namesAndValues[i + 1]);
        }
        Analytics.CustomEvent(eventName, data);
    }
}
