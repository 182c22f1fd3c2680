using UnityEngine;
using UnityEngine.Events;
using CustomTools.Extensions.Core.Array;

/// <summary>
/// Boat store: one GuiBoat tile per coast boat. A click picks an unlocked boat, buys a price boat,
/// or plays rewarded videos for an ad boat; a locked daily boat opens only through the daily bonus.
/// </summary>
public class GuiStoreScreen : GuiBase
{
    [SerializeField]
    private GuiBoat boatTemplate;
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private GuiLooseScreen guiLooseScreen;

    private GuiBoat[] tiles = new GuiBoat[0];

    private void Awake()
    {
        // Awake runs once, so the static event holds a single subscription.
        GuiBoat.OnBoatClick += BoatClick;
    }

    private void OnDestroy()
    {
        GuiBoat.OnBoatClick -= BoatClick;
    }

    protected override void Start()
    {
        base.Start();
        foreach (var boat in BoatManager.Instanse.CoastBoats)
        {
            var tile = Instantiate(boatTemplate);
            tile.transform.SetParent(content, false);
            tile.name = "Boat" + boat.Number;
            tile.Initialize(boat);
            ArrayExtensions.Add(ref tiles, tile);
        }
        SelectTile(gameController.GetPlayerBoat());
    }

    private void BoatClick(GuiBoat guiBoat)
    {
        var boat = guiBoat.CachedBoat;
        if (boat.IsUnlocked())
        {
            gameController.SetBoatAsDefault(boat);
        }
        else if (!boat.ForDaily && boat.ForAdvertizing)
        {
            UnityAction<bool> onWatched = null;
            onWatched = status =>
            {
                adManager.RewardedAdWatched.RemoveListener(onWatched);
                // Each watched video takes one off the count; the last unlocks and picks the boat.
                if (status && --boat.AdvertisingCount <= 0)
                    gameController.SetBoatAsDefault(boat);
                UpdateTiles();
            };
            adManager.RewardedAdWatched.AddListener(onWatched);
            adManager.ShowRewardedVideo();
        }
        else if (!boat.ForDaily && gameController.IsEnoughtCurrency(boat.Price))
        {
            gameController.WithdrawCurrency(boat.Price);
            gameController.SetBoatAsDefault(boat);
        }
        UpdateTiles();
        SelectTile(boat);
    }

    private void UpdateTiles()
    {
        foreach (var tile in tiles)
        {
            tile.UpdateBoatInfo();
        }
    }

    private void SelectTile(Boat boat)
    {
        foreach (var tile in tiles)
        {
            if (tile.CachedBoat.Number == boat.Number)
                tile.SelectBoat(true);
            else
                tile.UnSelectBoat(true);
        }
    }

    public void CloseButton()
    {
        OpenOtherScreenAndCloseThis(guiLooseScreen);
    }
}
