/*
 * Shows one boat as a store card. Initialize caches the Boat and fills in its sprite, price and
 * daily-bonus day count. It then calls UpdateAddsCount, which refreshes the ad counter and calls
 * SetUnlockStatus. That method fades a locked card, shows one of the daily, price or ad badges and
 * the lock icon, and calls UpdateSelect to mark the card of the player's boat. SelectBoat and
 * UnSelectBoat resize the card, and a click is passed on through the static OnBoatClick event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomTools.Extensions.Core.Action;

public class GuiBoat : GuiBase {
    [SerializeField]
    private Vector3 selectedScale;
    [SerializeField]
    private Vector3 unselectedScale;
    [SerializeField]
    private float selectedWidth;
    [SerializeField]
    private float unSelectedWidth;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Image boatImage;
    [SerializeField]
    private CanvasGroup boatCanvasGroup;
    [SerializeField]
    private GameObject lockerIcon;

    [SerializeField]
    private GameObject priceObject;
    [SerializeField]
    private GameObject addsObject;
    [SerializeField]
    private GameObject dailyObject;

    [SerializeField]
    private GameObject selectObject;
    [SerializeField]
    private Text addsCount;
    [SerializeField]
    private Text dailyDaysCount;

    [SerializeField]
    private Color adAvailableColour;
    [SerializeField]
    private Color adNotAvailableColour;
    [SerializeField]
    private Image adImage;


    private RectTransform rectTransform;
    /// <summary>
    /// Set only by Initialize. UpdateAddsCount, SetUnlockStatus and UpdateSelect read it without a
    /// null check, so Initialize must run before them.
    /// </summary>
    private Boat cashedBoat;
    /// <summary>
    /// Static, so one subscriber hears clicks from every boat card, with the clicked card as the
    /// argument.
    /// </summary>
    public static event Action<GuiBoat> OnBoatClick;

    public Boat CachedBoat { get { return cashedBoat; } }

  

    private void Awake() {

        gameController = GameController.Instance;
        rectTransform = GetComponent<RectTransform>();
        // All badges and the lock start hidden until SetUnlockStatus picks which ones to show.
        priceObject.SetActive(false);
        lockerIcon.SetActive(false);
        addsObject.SetActive(false);
        dailyObject.SetActive(false);

        GetComponent<Button>().onClick.AddListener(ClickOnBoat);
    }

    private void Update() {
        // Runs every frame, so the ad badge tint follows rewarded-video readiness as it changes.
        adImage.color = (adManager.IsRewardedVideoReady()) ? adAvailableColour : adNotAvailableColour;
    }

    public void SelectBoat(bool immediately = false) {
        // Unless immediately is set, each call moves the scale a quarter of the remaining way. For
        // example, going from 1 to 1.2 gives 1.05 and then 1.0875, so calling it every frame eases
        // toward selectedScale. The width snaps at once.
        rectTransform.localScale = immediately ? selectedScale : Vector3.Lerp(rectTransform.localScale, selectedScale, 0.25f);
        rectTransform.sizeDelta = new Vector2(selectedWidth, rectTransform.sizeDelta.y);
    }

    public void UnSelectBoat(bool immediately = false) {
        rectTransform.localScale = immediately ? unselectedScale : Vector3.Lerp(rectTransform.localScale, unselectedScale, 0.25f);
        rectTransform.sizeDelta = new Vector2(unSelectedWidth, rectTransform.sizeDelta.y);
    }

    public void Initialize(Boat boat) {
        cashedBoat = boat;
        boatImage.sprite = boat.BoatSprite;
        UpdateAddsCount();
        priceText.text = boat.Price.ToString();
        // The remaining days include the current one. With 7 bonuses and current bonus number 5,
        // the text gets 7 - 5 + 1 = 3.
        dailyDaysCount.text = string.Format(LocalizationManager.GetText("GUI_Store_Days_count"), DailyBonusManager.Instance.DailyBonuses.Length - DailyBonusManager.Instance.CurrentDailyBonusNumber + 1);
        dailyDaysCount.font = LocalizationFontController.Instance.CurrentFont;
    }

    public void UpdateBoatInfo() {
        if (cashedBoat != null) {
            Initialize(cashedBoat);
        }
    }

    public void UpdateAddsCount() {
        addsCount.text = "x" + cashedBoat.AdvertisingCount;
        SetUnlockStatus(cashedBoat.IsUnlocked());
    }

    private void OnApplicationFocus(bool hasFocus) {
        UpdateAddsCount();
    }

    public void SetUnlockStatus(bool isUnlocked) {
        // Locked cards are drawn at 20% opacity.
        boatCanvasGroup.alpha = isUnlocked ? 1 : 0.2f;

        // The daily badge wins over the ad badge. A boat that is neither for daily nor for
        // advertising shows its price instead.
        if (cashedBoat.ForDaily) {
            dailyObject.SetActive(!isUnlocked);
        }
        else if(!cashedBoat.ForAdvertizing) {
            priceObject.SetActive(!isUnlocked);
        }
        else {
            addsObject.SetActive(!isUnlocked);
        }

        lockerIcon.SetActive(!isUnlocked);

        UpdateSelect();
    }

    public void UpdateSelect() {
        // Compares boat numbers, not Boat references, with the player's current boat.
        selectObject.SetActive(cashedBoat.Number.Equals(gameController.GetPlayerBoat().Number));
    }

    public void ClickOnBoat() {
        OnBoatClick.SafeInvoke(this);
    }
}
