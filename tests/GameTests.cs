/*
 * Plays the game scenes through the Play, Device, Sailing and Engine helpers and checks loading,
 * the menu demo, the countdown, steering, scoring, section difficulty, the police chase and the
 * continue offer against game time. Most checks bracket a moment between two waits, such as not
 * yet at 2.8 s but done by 3.1 s, and Engine.Frame steps single frames where a per-frame value is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    [Fact]
    public void LoadingScreen_TurnsTheWheelFadesInTheWaitTextAndOpensTheGameAfterThreeSeconds()
    {
        // Scene 0 is the loader: at 1 s the wheel has turned but the wait text is transparent, at
        // 2.8 s the text is fully shown and the game not yet open, and by 3.1 s the game is up and
        // the loader gone.
        Play.Load(0);
        var wheel = Play.Named<Transform>("Wheel");
        var waitText = Play.Named<CanvasGroup>("WaitText");
        Play.Wait(1);
        var angle = wheel.eulerAngles.z;
        Assert.NotEqual(0, angle);
        Assert.Equal(0, waitText.alpha);
        Play.Wait(1.8f);
        Assert.NotEqual(angle, wheel.eulerAngles.z);
        Assert.Equal(1, waitText.alpha);
        Assert.Null(Play.Find<GameController>());
        Play.Wait(0.3f);
        Assert.NotNull(Play.Find<GameController>());
        Assert.Null(Play.Find<LoaderAnimationController>());
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void MenuDemo_SailsTheBoatByItselfAndRecyclesTheSectionsBehindIt()
    {
        Play.Load();
        Play.Wait(1);
        float[] Sections() => Object.FindObjectsOfType<DemoTail>().Select(t => t.transform.position.y).OrderBy(y => y).ToArray();
        var before = Sections();
        var start = Sailing.Boat.position;
        var seen = new HashSet<DemoTail>();
        float left = 0, right = 0;
        // 1200 frames are 20 seconds at 60 frames a second; the set collects every DemoTail seen,
        // so moved sections can be told from new ones.
        for (int i = 0; i < 20 * 60; i++)
        {
            Engine.Frame();
            seen.UnionWith(Object.FindObjectsOfType<DemoTail>());
            left = Mathf.Min(left, Sailing.Boat.position.x);
            right = Mathf.Max(right, Sailing.Boat.position.x);
        }
        Assert.Equal(GameStatus.Demo, Play.Game.CurrentGameStatus);
        Assert.True(Sailing.Boat.position.y > start.y + 60);
        Assert.True(left < -0.3f && right > 0.3f);
        var after = Sections();
        Assert.Equal(3, after.Length);
        // The lowest section now lies beyond the highest one at the start, yet only three DemoTail
        // objects ever existed, so sections are moved forward rather than created anew.
        Assert.True(after[0] > before[2]);
        Assert.Equal(3, seen.Count);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AGame_CountsDownThenScoresOnSectionsWithBarrelsAndPutsTheHandOnTheFirstBarrel()
    {
        Play.Load();
        Play.Wait(1);
        // Device.Press returns whether the button could be pressed; the counter starts at 3, shows
        // 1 at 2.9 s and the run starts by 3.1 s.
        Assert.True(Device.Press("Play"));
        Play.Wait(0.1f);
        Assert.Equal(GameStatus.Preparation, Play.Game.CurrentGameStatus);
        Assert.Equal("Go!", Play.Text("StartText"));
        Assert.Equal("3", Play.Text("Counter"));
        Play.Wait(2.8f);
        Assert.Equal("1", Play.Text("Counter"));
        Play.Wait(0.2f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Assert.Null(Play.Find<GuiStartLine>());

        var sections = Object.FindObjectsOfType<Tail>().OrderBy(t => t.transform.position.y).ToArray();
        Assert.Equal(new[] { "StartTail(Clone)", "EasyTail(Clone)", "EasyTail(Clone)" }, sections.Select(t => t.name));
        var barrels = Object.FindObjectsOfType<BarrelController>();
        Assert.NotEmpty(barrels);
        Assert.All(barrels, b => Assert.Equal(Difficulty.Easy, b.BarrelDifficult));
        // The tutorial hand is expected on the lowest barrel with y from 20 up to 40, 1.4 above
        // its centre.
        var first = barrels.Where(b => b.transform.position.y >= 20 && b.transform.position.y < 40).OrderBy(b => b.transform.position.y).First();
        var hand = Play.Find<TutorialBarrelHandController>();
        Assert.Same(first.transform, hand.transform.parent);
        Assert.Equal(new Vector3(0, 1.4f), hand.transform.localPosition);

        var points = Play.Game.CurrentAmountOfPoints;
        Play.Wait(2);
        Assert.InRange(Play.Game.CurrentAmountOfPoints - points, 19.9f, 20.1f);
        Assert.Equal(Mathf.RoundToInt(Play.Game.CurrentAmountOfPoints).ToString(), Play.Text("Score"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Steering_TheWheelTurnsTheBoatHidesAtTheEndAndShowsInPreparation()
    {
        Play.Load();
        Play.StartRun();
        var wheel = Handwheel.Instance;
        // Dragging from (790, 330) to (780, 400) turns the wheel by 16 to 17 degrees; the ship
        // turns further, past 20 degrees, and a positive angle carries the boat to negative x.
        Device.Pointer(new Vector2(790, 330), true);
        Device.Pointer(new Vector2(780, 400), true);
        Play.Wait(0.5f);
        Assert.InRange(wheel.CurrentWheelRotation, 16, 17);
        Assert.Equal(wheel.CurrentWheelRotation, wheel.GetComponentInChildren<GuiHandWheel>().transform.localEulerAngles.z, 3);
        Assert.True(Sailing.Ship.eulerAngles.z > 20 && Sailing.Boat.position.x < 0);
        Device.Pointer(new Vector2(780, 400), false);
        Play.Wait(0.4f);
        Assert.Equal(0, wheel.CurrentWheelRotation);
        Sailing.ToTheBank();
        Play.Wait(1.2f);
        Assert.False(wheel.gameObject.activeInHierarchy);
        Assert.True(Device.Press("Continue"));
        Play.Wait(1.1f);
        Assert.Equal(GameStatus.Preparation, Play.Game.CurrentGameStatus);
        Assert.True(wheel.gameObject.activeInHierarchy);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ScoreAndSpeed_TenPointsASecondAndSpeedFrom3_5To4_5By500PointsThenNoFaster()
    {
        Play.Load();
        Play.StartRun();
        // Distance covered in one frame times 60, which is speed per second only at 60 frames a
        // second.
        float Speed()
        {
            var y = Sailing.Boat.position.y;
            Engine.Frame();
            return (Sailing.Boat.position.y - y) * 60;
        }
        Assert.InRange(Speed(), 3.5f, 3.51f);
        var points = Play.Game.CurrentAmountOfPoints;
        Play.Wait(1);
        Assert.InRange(Play.Game.CurrentAmountOfPoints - points, 9.99f, 10.01f);
        Sailing.ClearingBarrels(Sailing.For(24));
        // Speed is 3.5 plus one per 500 points: about 250 points after 24 more seconds give about
        // 4.0, and past 500 points it stays at 4.5.
        var expected = 3.5f + Play.Game.CurrentAmountOfPoints / 500;
        Assert.InRange(expected, 3.95f, 4.05f);
        Assert.InRange(Speed(), expected - 0.01f, expected + 0.01f);
        Sailing.ClearingBarrels(Sailing.For(35));
        Assert.True(Play.Game.CurrentAmountOfPoints > 550);
        Assert.InRange(Speed(), 4.49f, 4.51f);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Sections_StartSectionFirstThenTheDifficultiesOfTheLastScoreThresholdReached()
    {
        Play.Load();
        Play.StartRun();
        var sections = Object.FindObjectsOfType<Tail>().OrderBy(t => t.transform.position.y).ToArray();
        Assert.Equal("StartTail(Clone)", sections[0].name);
        Assert.Equal(Vector3.zero, sections[0].transform.position);
        // Sections are keyed by object and rounded y, so a section moved to a new place counts as
        // newly spawned at the points of that moment; the first ones count at 0 points.
        var placed = sections.Select(t => (t, Mathf.RoundToInt(t.transform.position.y))).ToHashSet();
        var spawned = sections.Skip(1).Select(t => (points: 0f, t.Difficulty)).ToList();
        Sailing.ClearingBarrels(Sailing.For(45), () =>
        {
            foreach (var t in Object.FindObjectsOfType<Tail>())
                if (placed.Add((t, Mathf.RoundToInt(t.transform.position.y))))
                    spawned.Add((Play.Game.CurrentAmountOfPoints, t.Difficulty));
        });
        // Below 100 points only Easy, from 100 Easy or Normal, from 300 Normal or Hard; the two
        // Contains checks make sure both higher bands were reached.
        Difficulty[] Allowed(float points) => points >= 300 ? new[] { Difficulty.Normal, Difficulty.Hard }
            : points >= 100 ? new[] { Difficulty.Easy, Difficulty.Normal } : new[] { Difficulty.Easy };
        Assert.All(spawned, s => Assert.Contains(s.Difficulty, Allowed(s.points)));
        Assert.Contains(spawned, s => s.points >= 100 && s.points < 300);
        Assert.Contains(spawned, s => s.points >= 300);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Police_ComeAfterThreeSecondsOfBackwardTravelInTotalUnlessTwoSecondsForwardDrainIt()
    {
        Play.Load();
        Play.StartRun();
        void Sail(float heading, float seconds)
        {
            Sailing.Ship.localEulerAngles = new Vector3(0, 0, heading);
            Play.Wait(seconds);
        }
        // The 4.5 s forward must clear the first 2 s backward, or 2 + 2.5 would pass 3; the 1 s
        // forward must leave the 2.5 s in place, since 2.5 + 0.6 = 3.1 brings the police while 2.5
        // + 0.4 = 2.9 does not.
        Sail(180, 2);
        Sail(0, 4.5f);
        Sail(180, 2.5f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Sail(0, 1);
        Sail(180, 0.4f);
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Sail(180, 0.2f);
        Assert.Equal(GameStatus.Police, Play.Game.CurrentGameStatus);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ContinueOffer_OncePerNewGame_NoThanksAfterItsFirstSecondOrTheCountdownLeadsToTheResults()
    {
        Play.Load();
        Play.StartRun();
        Play.Wait(1);
        Sailing.ToTheBank();
        Assert.NotNull(Play.Find<GuiContinueScreen>());
        // This first press is expected to be ignored; the next one, through Device, opens the loss
        // screen and logs the declined offer.
        Play.Press("NoThanks");
        Assert.NotNull(Play.Find<GuiContinueScreen>());
        Assert.True(Device.Press("NoThanks"));
        Assert.NotNull(Play.Find<GuiLooseScreen>());
        Assert.Contains("Analytics: offer_continue_for_rewarded_ad accepted=False", Play.Log);
        Play.Wait(3);

        Play.Press("PlayAgain");
        Assert.Equal(GameStatus.Game, Play.Game.CurrentGameStatus);
        Assert.InRange(Play.Game.CurrentAmountOfPoints, 0, 1);
        Sailing.ToTheBank();
        Assert.NotNull(Play.Find<GuiContinueScreen>());
        // Left unanswered, the countdown leads to the results between 4.5 and 5.5 seconds.
        Play.Wait(4.5f);
        Assert.Null(Play.Find<GuiLooseScreen>());
        Play.Wait(1);
        Assert.NotNull(Play.Find<GuiLooseScreen>());
        Assert.Empty(Play.Errors);
    }
}
