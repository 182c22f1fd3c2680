/*
 * Tests the store and the gift screen. Each test loads a fresh device, adds anchors with
 * AddCurrency where needed, and reaches the results screen through Play.ToResults. It then presses
 * tiles and buttons and reads the outcome from BoatManager's unlock state, the PlayerBoat entry in
 * PlayerPrefs, the ship and wheel sprites, and the anchor balance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    private static Boat Boat(int number) => BoatManager.Instanse.GetBoat(number);

    /// <summary>
    /// GetInt returns 0 when nothing has been saved yet.
    /// </summary>
    private static int PlayerBoat => PlayerPrefs.GetInt("PlayerBoat");

    private static string ShipSprite => Play.Game.CurrentPlayer.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "Ship").sprite.name;

    private static string WheelSprite => Handwheel.Instance.GetComponentInChildren<GuiHandWheel>(true).GetComponent<Image>().sprite.name;

    [Fact]
    public void Store_ShowsATilePerBoat_BuysAPriceBoatForHundredAnchors_AndDressesBoatAndWheel()
    {
        Play.Load();
        Play.Game.AddCurrency(130);
        Play.ToResults();
        Play.Press("Store");
        Assert.Equal(new[] { "Boat2", "Boat3", "Boat5", "Boat29", "Boat4", "Boat1" }, Play.Find<GuiStoreScreen>().GetComponentsInChildren<GuiBoat>().Select(t => t.name));
        // On a fresh device the player sails boat 2 with its matching wheel.
        Assert.Equal(("Boat2", "Wheel2"), (ShipSprite, WheelSprite));

        Play.Press("Boat3");
        // 130 − 100 = 30, so boat 3 costs 100 anchors, and buying it also selects it and dresses
        // the ship and the wheel.
        Assert.Equal(30, Play.Game.CurrentAmountOfCurrency);
        Assert.Equal(3, PlayerBoat);
        Assert.Equal(("Boat3", "Wheel3"), (ShipSprite, WheelSprite));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Store_PriceBoatNeedsHundredAnchors_AdBoatFourWatchedAds_DailyBoatNeverByClick()
    {
        Play.Load();
        Play.Game.AddCurrency(99);
        Play.ToResults();
        Play.Press("Store");
        Play.Press("Boat3");
        // With 99 anchors the press neither charges nor unlocks, and the selection stays on boat
        // 2.
        Assert.Equal(99, Play.Game.CurrentAmountOfCurrency);
        Assert.False(Boat(3).IsUnlocked());
        Assert.Equal(2, PlayerBoat);

        Play.Game.AddCurrency(1);
        Play.Press("Boat1");
        Assert.False(Boat(BoatManager.DAILY_BOAT_NUMBER).IsUnlocked());
        // The daily boat is neither unlocked nor selected, nothing is charged and no ad plays.
        Assert.Equal((2, 100), (PlayerBoat, Play.Game.CurrentAmountOfCurrency));
        Assert.Equal(0, Play.Count("rewarded video shown"));

        Play.Press("Boat3");
        Assert.Equal(0, Play.Game.CurrentAmountOfCurrency);
        Assert.Equal(3, PlayerBoat);

        // Each press plays one rewarded video. The counter reads x3, x2 and then x1 after the
        // first three presses, and the fourth press unlocks and selects boat 4.
        for (var left = 3; left > 0; left--)
        {
            Play.Press("Boat4");
            Assert.Equal("x" + left, Play.Text("AdCount"));
            Assert.False(Boat(4).IsUnlocked());
        }
        Play.Press("Boat4");
        Assert.True(Boat(4).IsUnlocked());
        Assert.Equal((4, "Boat4"), (PlayerBoat, ShipSprite));
        Assert.Equal(4, Play.Count("rewarded video shown"));

        Play.Press("Boat3");
        // Selecting a boat already bought costs nothing.
        Assert.Equal((3, 0), (PlayerBoat, Play.Game.CurrentAmountOfCurrency));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Gift_OpenGivesBoat29First_ThenTheNextGiftWaitsLonger()
    {
        Play.Load();
        Play.ToResults();
        Play.Press("Gift");
        Play.Press("Open");
        Assert.True(Boat(29).IsUnlocked());
        Assert.Equal("Boat29", Play.Find<GuiGiftScreen>().GetComponentsInChildren<Image>().First(i => i.name == "BoatPresent").sprite.name);

        Play.Press("Thanks");
        // The next gift waits just under two minutes, and pressing Gift before then opens nothing.
        Assert.StartsWith("01:5", Play.Text("GiftTime"));
        Play.Press("Gift");
        Assert.Null(Play.Find<GuiGiftScreen>());

        Play.Wait(120);
        Play.Press("Gift");
        Play.Press("Open");
        // The second gift gives anchors, and its timer starts near three minutes.
        Assert.InRange(Play.Game.CurrentAmountOfCurrency, 20, 60);
        Play.Press("Thanks");
        Assert.StartsWith("02:5", Play.Text("GiftTime"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Gift_MissesRaiseTheChanceUntilAFreeBoat_WithNoFreeBoatLeftAnchorsFrom20To60BySteps5()
    {
        Play.Load();
        Play.ToResults();
        Play.Press("Gift");
        var gift = Play.Find<GuiGiftScreen>();
        var rewards = new List<int>();
        // Open shows the gift screen again and records each anchor reward. An open that gives no
        // anchors adds nothing to rewards.
        void Open()
        {
            var currency = Play.Game.CurrentAmountOfCurrency;
            gift.SetActive(true);
            Play.Press("Open");
            if (Play.Game.CurrentAmountOfCurrency != currency)
                rewards.Add(Play.Game.CurrentAmountOfCurrency - currency);
        }

        Open();
        // The first open always gives boat 29 and leaves the chance at 0.
        Assert.Equal((true, 0f), (Boat(29).IsUnlocked(), gift.CurrentChanceToGetBoat));
        var misses = 0;
        for (var round = 0; round < 15 && !Boat(3).IsUnlocked() && !Boat(5).IsUnlocked(); round++)
        {
            Open();
            if (rewards.Count > misses)
                Assert.Equal(7.5f * ++misses, gift.CurrentChanceToGetBoat);
        }
        // Exactly one of boats 3 and 5 comes as the prize, and the chance then drops back to 0.
        // Boat 4 and the daily boat never come from a gift.
        Assert.True(Boat(3).IsUnlocked() ^ Boat(5).IsUnlocked());
        Assert.Equal(0f, gift.CurrentChanceToGetBoat);
        Assert.False(Boat(4).IsUnlocked() || Boat(BoatManager.DAILY_BOAT_NUMBER).IsUnlocked());

        // With every free boat unlocked, each of the 18 opens must pay anchors.
        Boat(3).Unlock();
        Boat(5).Unlock();
        rewards.Clear();
        var raises = new List<float>();
        for (var round = 0; round < 18; round++)
        {
            var chance = gift.CurrentChanceToGetBoat;
            Open();
            raises.Add(gift.CurrentChanceToGetBoat - chance);
        }
        Assert.Equal(18, rewards.Count);
        Assert.All(rewards, reward => Assert.True(reward >= 20 && reward <= 60 && reward % 5 == 0, "reward " + reward));
        Assert.True(rewards.Distinct().Count() > 3);
        // The chance rises by 0 or 7.5 on each open, and at least once it does not rise.
        Assert.All(raises, raise => Assert.Contains(raise, new[] { 0f, 7.5f }));
        Assert.Contains(0f, raises);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RewardedAnchors_ButtonSlidesInOnResults_AWatchedAdAdds20()
    {
        Play.Load();
        Play.ToResults();
        var button = Play.Named<Button>("FreeAnchors").transform;
        // The button sits at x 180 on the results screen. Device.Press is used here without a
        // wait, so the button is seen at −120 right after the press and back at 180 once the 20
        // anchors arrive.
        Assert.Equal(180, button.position.x, 0);

        Device.Press("FreeAnchors");
        Assert.Equal(-120, button.position.x, 0);
        Play.Wait(3.5f);
        Assert.Equal(20, Play.Game.CurrentAmountOfCurrency);
        Assert.Equal("20", Play.Text("ResultsCurrency"));
        Assert.Equal(180, button.position.x, 0);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void NoAds_ButtonTurnsAdsOffAndHides_NoInterstitialAfterARun()
    {
        Play.Load();
        Play.Wait(1);
        Play.Press("NoAds");
        Assert.Null(Play.Find<GuiAdButton>());
        Play.ToResults();
        Play.Wait(1);
        // After NoAds, not a single interstitial line is logged after the run.
        Assert.Equal(0, Play.Count("interstitial"));

        // Relaunch keeps PlayerPrefs, so the ad button stays hidden.
        Play.Relaunch();
        Play.Wait(1);
        Assert.Null(Play.Find<GuiAdButton>());
        Assert.Empty(Play.Errors);
    }
}
