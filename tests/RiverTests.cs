/*
 * Drives the game through whole runs on the river. Each test starts from Play.Load, starts a run,
 * then steers with Device and Sailing or moves the boat directly, advancing frames with Wait and
 * Until. It then checks game status, particle and sound objects, and the logged analytics lines.
 * The tests cover tapping barrels, anchor and shield pickups, crashes and the best score, and the
 * police chase, and each one ends by requiring that no error was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RiverTests
{
    /// <summary>
    /// Sorted by y, lowest first, so higher indexes lie further along the axis on which the barrels
    /// ahead of the boat sit (Sailing.Ahead uses a greater y).
    /// </summary>
    private static Tail[] Sections() => Object.FindObjectsOfType<Tail>().OrderBy(t => t.transform.position.y).ToArray();

    [Fact]
    public void Barrels_ATapTakesOneHealthWithSoundAndEffect_AtZeroTheBarrelBreaksAndTheHandGoes_WaterShowsItsEffect()
    {
        Play.Load();
        Play.StartRun();
        var hand = Play.Find<TutorialBarrelHandController>();
        var barrel = hand.GetComponentInParent<BarrelController>();
        // After this wait a single tap must be enough, so the asserts below show that the tutorial
        // barrel breaks on one tap and takes its hand with it.
        Play.Wait(4.5f);
        var at = Camera.main.WorldToScreenPoint(barrel.transform.position);
        Device.Tap(at.x, at.y);
        Assert.False(barrel.gameObject.activeSelf);
        Assert.False(hand.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name == "BarrelTap" && a.isPlaying);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "UserClickOnBarrel(Clone)" && p.isPlaying);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "EasyBarrelDestroy(Clone)" && p.isPlaying);
        // No water effect may exist yet, because the first tap landed on the barrel.
        Assert.DoesNotContain(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "UserClickOnWater(Clone)");
        // A point with no barrel under it, so this tap lands on the water.
        Device.Tap(612, 1500);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "UserClickOnWater(Clone)" && p.isPlaying);

        // strong is the first barrel that is not easy. least starts at 9, above any health it is
        // expected to reach, and keeps the lowest health seen while that barrel still stands.
        BarrelController strong = null;
        int least = 9;
        var broken = false;
        Sailing.ClearingBarrels(Sailing.For(30), () =>
        {
            strong = strong ?? Object.FindObjectsOfType<BarrelController>().FirstOrDefault(b => b.BarrelDifficult != Difficulty.Easy);
            // broken stays true once set, so a barrel that is later reused cannot clear it.
            broken |= strong != null && !strong.gameObject.activeSelf;
            // least is frozen once the barrel breaks. For a barrel with 3 health that loses one
            // per tap, the values seen are 3, 2 and 1, so least ends at 1.
            least = strong == null || broken ? least : Mathf.Min(least, strong.CurrentAmountOfHealth);
        });
        Assert.True(broken);
        Assert.Equal(1, least);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PickUps_AnAnchorAddsOneAndFliesToTheCounter_AShieldTakesOneBarrelOrBankHitThenSubsides()
    {
        Play.Load();
        Play.StartRun();
        var sections = Sections();
        // The anchors and shields go on sections ahead of the boat, so it sails into them without
        // steering.
        sections[1].SpawnAnchors(3);
        sections[1].SpawnShieldSomeWhere();
        sections[2].SpawnShieldSomeWhere();
        var shield = Sailing.Boat.GetComponentInChildren<PlayerShield>();
        Sailing.Until(() => Play.Game.CurrentAmountOfCurrency > 0);
        // Exactly 1 right after the first pickup, so each anchor adds one.
        Assert.Equal(1, Play.Game.CurrentAmountOfCurrency);
        var anchor = Play.Find<GuiFlyingAnchor>();
        var counter = Play.Named<RectTransform>("BalanceIcon").position;
        var distance = Vector2.Distance(anchor.transform.position, counter);
        Play.Wait(0.2f);
        // Within 0.2 s the flying anchor must have covered more than half the way to the
        // BalanceIcon counter.
        Assert.True(Vector2.Distance(anchor.transform.position, counter) < distance / 2);
        Play.Wait(1);
        Assert.False(anchor.gameObject.activeSelf);
        Assert.Equal("1", Play.Text("BalanceText"));

        Sailing.Until(() => shield.IsCoveredByShield);
        Play.Wait(0.2f);
        Assert.Equal(Vector3.one * 1.5f, shield.transform.localScale);
        var barrel = Sailing.Ahead()[0];
        // Lines the boat up with the nearest barrel so that the shield takes the hit.
        Sailing.Boat.position = new Vector3(barrel.transform.position.x, Sailing.Boat.position.y);
        Sailing.Until(() => !barrel.gameObject.activeSelf);
        Assert.True(shield.IsCoveredByShield);
        Play.Wait(1.2f);
        Assert.False(shield.IsCoveredByShield);
        Assert.Equal(Vector3.zero, shield.transform.localScale);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);

        // Centres the boat so it picks up the second shield on the later section.
        Sailing.Boat.position = new Vector3(0, Sailing.Boat.position.y);
        Sailing.Until(() => shield.IsCoveredByShield);
        // The boat stays at the bank. The shield takes the first hit and the status is still Game,
        // and once the shield subsides, the CrashedOnCoast line is logged.
        Sailing.ToTheBank();
        Play.Wait(0.5f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Play.Wait(0.6f);
        Assert.Contains(Play.Log, l => l.Contains("reason=CrashedOnCoast"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Crash_ABarrelOrABankEndsTheRunWithThatReasonAndTheBestScoreIsKept()
    {
        Play.Load();
        Play.StartRun();
        // Steers into the first barrel ahead.
        Sailing.Boat.position = new Vector3(Sailing.Ahead()[0].transform.position.x, Sailing.Boat.position.y);
        Sailing.Until(() => Play.Game.CurrentGameStatus != GameStatus.Game);
        // Rounded, to match the whole number that the analytics line and the best score hold.
        var best = Mathf.RoundToInt(Play.Game.CurrentAmountOfPoints);
        Assert.Contains(Play.Log, l => l.StartsWith("Analytics: game_over points=" + best + ", reason=CrashedOnBarrel"));
        Assert.False(Play.Game.CurrentPlayer.IsAlive);
        Assert.Equal(best, Play.Game.BestAmountOfPoints);
        Assert.NotNull(Play.Find<GuiContinueScreen>());
        Play.Wait(1.5f);
        Play.Press("NoThanks");
        // Play.Press waits 3 s, so the new run is already under way. Banking at once ends it with
        // 0 points, and the best score from the first run stays.
        Play.Press("PlayAgain");
        Sailing.ToTheBank();
        Assert.Equal(GameStatus.NotInGame, Play.Game.CurrentGameStatus);
        Assert.Contains(Play.Log, l => l.StartsWith("Analytics: game_over points=0, reason=CrashedOnCoast"));
        Assert.Equal(best, Play.Game.BestAmountOfPoints);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Police_SailingBackwardsThreeSecondsBringsThePoliceUpTheRiver_ClosingTheirDialogClearsThemAndEndsTheRun()
    {
        Play.Load();
        Play.StartRun();
        // Two pointer-downs on the handwheel turn the ship. It is held until it faces at least
        // 135°, that is backwards, and then released.
        Device.Pointer(new Vector2(790, 330), true);
        Device.Pointer(new Vector2(665, 546), true);
        Sailing.Until(() => Sailing.Ship.eulerAngles.z >= 135);
        Device.Pointer(new Vector2(665, 546), false);
        // Still in Game 2.5 s after the release. The next status change must be Police.
        Play.Wait(2.5f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Sailing.Until(() => Play.Game.CurrentGameStatus != GameStatus.Game);
        Assert.Equal(GameStatus.Police, Play.Game.CurrentGameStatus);
        var police = Play.Find<PoliceBoatController>().transform;
        // The police start more than 2 units behind the boat and reach it within 2 s, by which
        // time the run is NotInGame.
        Assert.True(police.position.y < Sailing.Boat.position.y - 2);
        Play.Wait(2);
        Assert.False(Handwheel.Instance.gameObject.activeInHierarchy);
        Assert.Equal(GameStatus.NotInGame, Play.Game.CurrentGameStatus);
        Assert.True(Vector3.Distance(police.position, Sailing.Boat.position) <= 2);
        Assert.Equal("Caught by the police!", Play.Text("PoliceText"));
        // The continue offer waits until the police dialog is closed.
        Assert.Null(Play.Find<GuiContinueScreen>());
        Play.Press("ClosePolice");
        Assert.Null(Play.Find<PoliceBoatController>());
        Assert.Null(Play.Find<GuiPoliceDialog>());
        Assert.NotNull(Play.Find<GuiContinueScreen>());
        Assert.Contains(Play.Log, l => l.Contains("reason=CatchedByPoliceman"));
        Assert.Empty(Play.Errors);
    }
}
