/*
 * Drives the running game through the Play, Device and Sailing helpers to check the daily bonus,
 * the mission chain and the rate prompt: each test loads the game, advances play time, presses
 * named buttons, then asserts on screen texts, manager state and counts of logged lines.
 * PlayerPrefs and manager fields set before Play.Relaunch or SceneManager.LoadScene are expected
 * to take effect afterwards, and currency earned before a relaunch is expected to survive it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BonusTests
{
    /// <summary>
    /// True when any Button found in the scene has exactly this name; FindObjectsOfType skips
    /// inactive objects, so a hidden button counts as not shown.
    /// </summary>
    private static bool Shown(string button) => UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.name == button);

    /// <summary>
    /// Drags the pointer sideways at height 1000 from fromX to toX, releases it there and waits
    /// half a second; Swipe(800, 300) moves 500 pixels left and is expected to show the next day,
    /// Swipe(300, 800) the previous one.
    /// </summary>
    private static void Swipe(float fromX, float toX)
    {
        Device.Pointer(new Vector2(fromX, 1000), true);
        Device.Pointer(new Vector2(toX, 1000), true);
        Device.Pointer(new Vector2(toX, 1000), false);
        Play.Wait(0.5f);
    }

    [Fact]
    public void DailyBonus_ShownAtStart_PagesBySwipeOrDot_ClaimPaysTodayAndIsNotShownAgainThatDay()
    {
        Play.Load();
        Play.Wait(1);
        Assert.NotNull(Play.Find<GuiDailyBonusScreen>());
        Assert.Equal("Day 1", Play.Text("DayNumber"));

        Swipe(800, 300);
        Swipe(800, 300);
        Assert.Equal("Day 3", Play.Text("DayNumber"));
        // Only the day that is due offers a claim, so the day 3 page has no Claim button.
        Assert.False(Shown("Claim"));
        Swipe(300, 800);
        Assert.Equal("Day 2", Play.Text("DayNumber"));
        Play.Press("PageDot(Clone)");
        Assert.Equal("Day 1", Play.Text("DayNumber"));

        Play.Press("Claim");
        // Day 1 pays 25 from the zero balance of a fresh load, the day counter moves on to 2 and
        // the screen closes.
        Assert.Equal(25, Play.Game.CurrentAmountOfCurrency);
        Assert.Equal(2, DailyBonusManager.Instance.CurrentDailyBonusNumber);
        Assert.Null(Play.Find<GuiDailyBonusScreen>());

        // On the same day a relaunch must keep the screen closed and the balance at 25, so the
        // claim is neither repeated nor lost.
        Play.Relaunch();
        Play.Wait(1);
        Assert.Null(Play.Find<GuiDailyBonusScreen>());
        Assert.Equal(25, Play.Game.CurrentAmountOfCurrency);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DailyBonus_DueOnANewCalendarDayWhileDaysLeft_Day2PaysItsAnchors_Day7ItsBoat()
    {
        Play.Load();
        var daily = DailyBonusManager.Instance;
        // A reward is due on a new calendar day, not after 24 hours: one minute before today's
        // midnight already counts as a past day, as does the last minute of the previous year,
        // while day number 8 means all seven days are used up.
        Assert.True(daily.NeedGetReward);
        daily.LastDailyBonusDatetime = DateTime.Now;
        Assert.False(daily.NeedGetReward);
        daily.LastDailyBonusDatetime = DateTime.Today.AddMinutes(-1);
        Assert.True(daily.NeedGetReward);
        daily.LastDailyBonusDatetime = new DateTime(DateTime.Now.Year - 1, 12, 31, 23, 59, 0);
        Assert.True(daily.NeedGetReward);
        daily.CurrentDailyBonusNumber = 8;
        Assert.False(daily.NeedGetReward);

        // With day 2 current and the last claim a year ago, the next launch shows day 2, and
        // claiming it takes the balance from 0 to 50.
        daily.CurrentDailyBonusNumber = 2;
        Play.Relaunch();
        Play.Wait(1);
        Assert.Equal("Day 2", Play.Text("DayNumber"));
        Play.Press("Claim");
        Assert.Equal(50, Play.Game.CurrentAmountOfCurrency);

        DailyBonusManager.Instance.LastDailyBonusDatetime = DateTime.Today.AddDays(-1);
        DailyBonusManager.Instance.CurrentDailyBonusNumber = 7;
        Play.Relaunch();
        Play.Wait(1);
        Assert.Equal("Day 7", Play.Text("DayNumber"));
        Play.Press("Claim");
        // Day 7 pays a boat instead of anchors, so the balance stays at 50 and no further reward
        // is due.
        Assert.True(BoatManager.Instanse.GetBoat(BoatManager.DAILY_BOAT_NUMBER).IsUnlocked());
        Assert.Equal(50, Play.Game.CurrentAmountOfCurrency);
        Assert.False(DailyBonusManager.Instance.NeedGetReward);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Missions_PointsMissionDone_PopupShowsIt_NextBecomesCurrent_ClaimIsLogged_AReloadedSceneCountsOnce()
    {
        Play.Load();
        Play.StartRun();
        Assert.Equal(1, MissionManager.Instance.CurrentMission.ID);
        // At 10 points a second a run reaches 100 points after 10 seconds; the extra half second
        // lets mission 1 finish before the checks.
        Play.Wait(10.5f);
        Assert.Equal("Score 100 points in one run", Play.Text("MissionDescription"));
        Assert.Equal(2, MissionManager.Instance.CurrentMission.ID);
        Assert.True(MissionManager.Instance.GetMissionById(1).IsDone);

        MissionManager.Instance.GetMissionById(1).Claim();
        Assert.Equal(1, Play.Count("mission_claimed mission_id=1"));
        Assert.Empty(Play.Errors);

        // With scene 1 loaded a second time, completing mission 1 must still be logged once, not
        // once per load.
        Play.Load();
        SceneManager.LoadScene(1);
        Play.StartRun();
        Play.Wait(10.5f);
        Assert.Equal(1, Play.Count("mission_completed mission_id=1"));
        Assert.Equal(2, MissionManager.Instance.CurrentMission.ID);
        // Mission 3 counts pairs of barrels, so three breaks give one count; if each break were
        // counted twice, the six breaks would give three.
        PlayerPrefs.SetInt("CurrentMission", 3);
        SceneManager.LoadScene(1);
        Play.StartRun();
        for (var i = 0; i < 3; i++)
            Sailing.Break(Sailing.Ahead()[0]);
        Assert.Equal(1, MissionManager.Instance.CurrentMission.CurrentTimes);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Missions_CountTimesTheConditionIsMet_AndInARowOnlyForBarrelsBrokenInOrder_TimeInGameIsDoneOnce()
    {
        Play.Load();
        PlayerPrefs.SetInt("CurrentMission", 3);
        Play.Relaunch();
        Play.StartRun();
        var manager = MissionManager.Instance;
        var mission = manager.CurrentMission;
        // One break is half a pair and counts 0; the second makes 1, and three more make 5 breaks
        // and 2 counts, so mission 3 is still current until the sixth.
        Sailing.Break(Sailing.Ahead()[0]);
        Assert.Equal(0, mission.CurrentTimes);
        Sailing.Break(Sailing.Ahead()[0]);
        Assert.Equal("Break 2 barrels (1/3)", mission.Description);
        for (var i = 0; i < 3; i++)
            Sailing.Break(Sailing.Ahead()[0]);
        Assert.Equal(3, manager.CurrentMission.ID);
        Sailing.Break(Sailing.Ahead()[0]);
        Assert.True(mission.IsDone);
        Assert.Equal("Break 2 barrels (3/3)", Play.Text("MissionDescription"));
        Assert.Equal(4, manager.CurrentMission.ID);

        Play.Relaunch();
        Play.StartRun();
        var ahead = Sailing.Ahead();
        // The second barrel ahead sits more than 0.7 off the middle, so the first, third and
        // fourth can be broken while it is passed.
        Assert.True(Mathf.Abs(ahead[1].transform.position.x) > 0.7f);
        Sailing.Break(ahead[0]);
        Sailing.Break(ahead[2]);
        Sailing.Break(ahead[3]);
        // Skipping the second barrel breaks the row, so these three breaks leave mission 4 open;
        // one more break after them makes three in order and finishes it.
        Assert.Equal(4, MissionManager.Instance.CurrentMission.ID);
        Sailing.Break(Sailing.Ahead().First(b => b != ahead[1]));
        Assert.Equal(5, MissionManager.Instance.CurrentMission.ID);
        Assert.Equal("Break 3 barrels in a row", Play.Text("MissionDescription"));

        PlayerPrefs.SetInt("CurrentMission", 8);
        // SpendTimeInGame8 holds 3598 seconds already played for mission 8, so it is expected to
        // finish within 3 seconds of play and then count only once however long play goes on.
        PlayerPrefs.SetInt("SpendTimeInGame8", 3598);
        Play.Relaunch();
        Play.StartRun();
        Play.Wait(3);
        Assert.True(MissionManager.Instance.CurrentMission.IsDone);
        Play.Wait(3);
        Assert.Equal(1, MissionManager.Instance.CurrentMission.CurrentTimes);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RatePrompt_AfterFiveGamesOnA250PointResult_SkipsThatInterstitial()
    {
        Play.Load();
        Play.ToResults();
        for (var game = 2; game <= 4; game++)
        {
            Play.Press("PlayAgain");
            Play.Finish();
        }
        Play.Press("PlayAgain");
        Sailing.ClearingBarrels(() => Play.Game.CurrentAmountOfPoints >= 250);
        Assert.Null(Play.Find<GuiRateScreen>());
        Play.Finish();
        Assert.NotNull(Play.Find<GuiRateScreen>());
        // Four interstitials for five games: the result that opens the rate prompt shows none.
        Assert.Equal(4, Play.Count("interstitial shown"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RatePrompt_NotBeforeFiveGamesNorUnder250_ShownOnce_OnlyOneInterstitialSkipped()
    {
        Play.Load();
        Play.StartRun();
        Sailing.ClearingBarrels(() => Play.Game.CurrentAmountOfPoints >= 250);
        Play.Finish();
        for (var game = 2; game <= 5; game++)
        {
            Play.Press("PlayAgain");
            Play.Finish();
        }
        Assert.Null(Play.Find<GuiRateScreen>());

        Play.Press("PlayAgain");
        Sailing.ClearingBarrels(() => Play.Game.CurrentAmountOfPoints >= 250);
        Play.Finish();
        Assert.NotNull(Play.Find<GuiRateScreen>());
        Play.Press("CloseRate");
        Assert.Equal(5, Play.Count("interstitial shown"));

        Play.Press("PlayAgain");
        Sailing.ClearingBarrels(() => Play.Game.CurrentAmountOfPoints >= 250);
        Play.Finish();
        Play.Wait(1);
        Assert.Null(Play.Find<GuiRateScreen>());
        // Game 7 reaches 250 again, but the prompt is not repeated and its interstitial is shown.
        Assert.Equal(6, Play.Count("interstitial shown"));

        Play.Relaunch();
        Play.ToResults();
        Play.Press("PlayAgain");
        Sailing.ClearingBarrels(() => Play.Game.CurrentAmountOfPoints >= 250);
        Play.Finish();
        Assert.Null(Play.Find<GuiRateScreen>());
        Assert.Empty(Play.Errors);
    }
}
