/*
 * Ends a run by putting the boat on the bank two seconds into it. The first test then takes the
 * continue offer through a rewarded ad. The second declines it and checks the results screen, its
 * Store, PlayAgain and Close buttons, and the interstitial that comes between sessions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    [Fact]
    public void Continue_AfterTheFirstEndCountsDown_AnAdResumesWithTheScoreKeptAndNoSecondOffer()
    {
        Play.Load();
        Play.StartRun();
        Play.Wait(2);
        Sailing.ToTheBank();
        var points = Play.Game.CurrentAmountOfPoints;
        var circle = Play.Find<ContinueCircleView>();
        Play.Wait(1.5f);
        // The range leaves room for a frame of timing drift 1.5 s into the countdown.
        Assert.InRange(circle.FillAmount, 0.68f, 0.72f);
        Assert.True(Device.Press("Continue"));
        Assert.Contains("AdManager: rewarded video shown", Play.Log);
        // The game is frozen while the rewarded video plays and runs again about a second later.
        Assert.Equal(0, Time.timeScale);
        Play.Wait(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameStatus.Preparation, Play.Game.CurrentGameStatus);
        Assert.Equal(points, Play.Game.CurrentAmountOfPoints);
        Assert.False(Play.Game.IsContinueAvailable);
        Play.Wait(0.5f);
        Assert.Equal("Keep going!", Play.Text("StartText"));
        Play.Wait(2.5f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        // The score picks up from the kept value, gaining at most 2 points over the wait.
        Assert.InRange(Play.Game.CurrentAmountOfPoints - points, 0, 2);
        Sailing.ToTheBank();
        // The second end goes straight to the results, because the continue has already been used.
        Assert.Null(Play.Find<GuiContinueScreen>());
        Assert.NotNull(Play.Find<GuiLooseScreen>());
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Results_ShowScoreAndBest_PlayAgainStoreAndCloseWork_AnInterstitialComesBetweenSessions()
    {
        Play.Load();
        Play.StartRun();
        Play.Wait(2);
        Sailing.ToTheBank();
        var points = Mathf.RoundToInt(Play.Game.CurrentAmountOfPoints).ToString();
        Play.Wait(1.5f);
        Play.Press("NoThanks");
        Assert.Equal(points, Play.Text("Points"));
        Assert.Equal("Best: " + points, Play.Text("BestPoints"));
        Assert.Single(Play.Log, l => l == "AdManager: interstitial shown");

        Play.Press("Store");
        Assert.NotNull(Play.Find<GuiStoreScreen>());
        Assert.Null(Play.Find<GuiLooseScreen>());
        Play.Press("Back");
        Play.Press("PlayAgain");
        Assert.Null(Play.Find<GuiLooseScreen>());
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Sailing.ToTheBank();
        Play.Wait(1.5f);
        Play.Press("NoThanks");
        // The second run banked at once, so it scores 0 and the best score stays from the first
        // run.
        Assert.Equal("0", Play.Text("Points"));
        Assert.Equal("Best: " + points, Play.Text("BestPoints"));
        // One interstitial for each session that ended.
        Assert.Equal(2, Play.Log.Count(l => l == "AdManager: interstitial shown"));

        Play.Press("Close");
        Assert.Null(Play.Find<GuiLooseScreen>());
        Assert.Equal(GameStatus.Demo, Play.Game.CurrentGameStatus);
        Assert.NotNull(Play.Find<DemoTail>());
        Assert.Equal("Tap Play to sail", Play.Text("Title"));
        Assert.Empty(Play.Errors);
    }
}
