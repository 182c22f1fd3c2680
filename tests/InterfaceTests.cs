/*
 * Checks the debug panel, the press behaviour shared by buttons, and the on-screen counters and
 * animations, by pressing named buttons or calling GuiButton's pointer handlers directly and
 * stepping frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests
{
    [Fact]
    public void DebugPanel_ShowsAndChangesRotationAndDelay_ShowsAds_AndTheirReadiness()
    {
        Play.Load();
        Play.Wait(1);
        Assert.Equal(("5", "0.3"), (Play.Text("RotationText"), Play.Text("DelayText")));
        // From 5 and 0.3, RotationDown lowers the rotation power by 1 and DelayUp raises the wheel
        // delay by 0.1; both values reach BoatRotationPower and Handwheel.actionTime.
        Play.Press("RotationDown");
        Play.Press("DelayUp");
        Assert.Equal(("4", "0.4"), (Play.Text("RotationText"), Play.Text("DelayText")));
        Assert.Equal(4, Play.Game.BoatRotationPower);
        Assert.Equal(0.4f, Handwheel.Instance.actionTime, 4);

        Play.Press("Interstitial");
        Play.Press("Rewarded");
        Assert.Equal(1, Play.Count("interstitial shown"));
        Assert.Equal(1, Play.Count("rewarded video shown"));
        // NoAds turns off the interstitial button only; rewarded videos stay available.
        Play.Press("NoAds");
        Assert.False(Play.Named<Button>("Interstitial").enabled);
        Assert.True(Play.Named<Button>("Rewarded").enabled);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Buttons_APressScalesTheButtonPlaysTheClickAndLocksTheOthersUntilThreeSecondsAfterRelease()
    {
        Play.Load();
        Play.Wait(1);
        var button = Play.Named<Button>("RotationUp");
        var press = button.GetComponent<GuiButton>();
        var click = Play.Find<SoundController>().GetComponentsInChildren<AudioSource>().First(s => s.name == "ButtonClick");

        // While held for 4 s the button shrinks to 0.9 and other buttons such as Play stay locked,
        // while this one does not.
        press.OnPointerDown(new PointerEventData());
        Play.Wait(0.2f);
        Assert.Equal(0.9f, button.transform.localScale.x, 3);
        Play.Wait(4);
        Assert.False(Play.Named<Button>("Play").interactable);
        Assert.True(button.interactable);

        press.OnPointerUp(new PointerEventData());
        button.onClick.Invoke();
        Assert.True(click.isPlaying);
        // The lock ends 3 s after release: still on at 2.9 s, off at 3.1 s.
        Play.Wait(2.9f);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.False(Play.Named<Button>("Play").interactable);
        Play.Wait(0.2f);
        Assert.True(Play.Named<Button>("Play").interactable);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void CountersAndLooks_CountersFollowTheCurrency_GameCounterPopsOnAnAnchor_ScreensFade_LiliesBob()
    {
        Play.Load();
        Play.Wait(1);
        Assert.Equal("0", Play.Text("Currency"));
        Play.Press("Claim");
        Assert.Equal("25", Play.Text("Currency"));

        var lily = Object.FindObjectsOfType<LilyController>().First().transform;
        // Over 150 frames the lily must bob between 0.1 and 0.16 from its lowest to its highest
        // point.
        var heights = Enumerable.Range(0, 150).Select(frame => { Engine.Frame(); return lily.localPosition.y; }).ToList();
        Assert.InRange(heights.Max() - heights.Min(), 0.1f, 0.16f);

        Device.Press("Play");
        var score = Play.Named<Text>("Score");
        Assert.True(score.color.a < 0.5f);
        Play.Wait(3);
        Assert.Equal(1f, score.color.a);

        var boat = Play.Game.CurrentPlayer.transform.position.y;
        // Three anchors go on the next section ahead; once the balance changes, the balance text
        // pops to 1.2 scale within 120 frames and reads 26, one anchor being worth 1.
        Object.FindObjectsOfType<Tail>().OrderBy(t => t.transform.position.y).First(t => t.transform.position.y > boat).SpawnAnchors(3);
        var balance = Play.Named<Text>("BalanceText");
        var pop = 1f;
        for (var frame = 0; frame < 600 && Play.Game.CurrentAmountOfCurrency == 25; frame++)
            Engine.Frame();
        for (var frame = 0; frame < 120; frame++, Engine.Frame())
            pop = Mathf.Max(pop, balance.transform.localScale.x);
        Assert.Equal(1.2f, pop, 2);
        Assert.Equal("26", balance.text);

        // Ending the game hides the score at once and fades the continue title fully in within
        // half a second.
        Play.Game.EndGameAfterDestroy(GameOverReason.CrashedOnCoast);
        Play.Wait(0.5f);
        Assert.Equal(0f, score.color.a);
        Assert.Equal(1f, Play.Named<Text>("ContinueTitle").color.a);
        Assert.Empty(Play.Errors);
    }
}
