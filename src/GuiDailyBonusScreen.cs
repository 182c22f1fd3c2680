/*
 * Popup that shows every daily bonus as a horizontal card with a dot pager. The player can browse
 * by swiping or clicking a dot but can claim only the current bonus. Start opens on the page of
 * the current bonus and builds the cards and dots. A swipe in Update or a dot click in SwipeTo
 * sets a target of minus page times card width, and Update slides the container there over
 * moveSpeed seconds. UpdateDayNumber keeps the title, done mark and claim button in step with the
 * page.
 */
using UnityEngine;
using CustomTools.Extensions.Core;
using UnityEngine.UI;
using System;

public class GuiDailyBonusScreen : GuiPopup {
    [Header("DayNumber")]
    [SerializeField]
    private Text dayNumber;
    [SerializeField]
    private string dayNumberKey;
    [SerializeField]
    private Image dayNumberDoneIcon;

    [Header("")]
    [SerializeField]
    private Button claimButton;

    [SerializeField]
    private RectTransform item;

    [Header("DailyBonus")]
    [SerializeField]
    private GuiDailyBonusItem dailyBonusItemTemplate;
    [SerializeField]
    private GuiDailyBonusPages pagesContainer;

    [SerializeField]
    private SwipeControl swipeControl;

    [SerializeField]
    private RectTransform container;
    [SerializeField]
    private ScrollRect scroll;
    [SerializeField]
    private float moveSpeed = 0.1f;

    private Vector3 touchPosition;
    private SwipeDirection direction;
    

    private float swipeResistanceX = 50f;
    private bool isSwiping;
    private Vector3 destinationPos;
    private float itemSizeX;

    private int currentPageNumber;
    private float timer;

    /// <summary>
    /// Clamps the page to 0 to DailyBonuses.Length - 1. With 7 bonuses, 9 becomes 6 and -1 becomes
    /// 0, so swiping past either end stays on the end page.
    /// </summary>
    private int CurrentPageNumber {
        get {
            return currentPageNumber;
        }
        set {
            if (value < 0) {
                currentPageNumber = 0;
            }
            else if (value >= DailyBonusManager.Instance.DailyBonuses.Length) {
                currentPageNumber = DailyBonusManager.Instance.DailyBonuses.Length - 1;
            }
            else {
                currentPageNumber = value;
            }
        }
    }

    private void Awake() {
        claimButton.onClick.AddListener(ClaimBonus);
        // Card width taken from the item; page p sits at x = -p * itemSizeX.
        itemSizeX = item.sizeDelta.x;
        pagesContainer.OnPageClick += SwipeTo;

        guiScaleAnimation = GetComponent<GuiScaleAnimation>();
    }

    public override void SetActive(bool status, float delay = 0) {
        // Showing and hiding go only through the popup logic, without calling the base activation.
        SetPopupActive(status);
    }

    protected override void Start() {
        base.Start();
        // CurrentDailyBonusNumber counts from one and pages from zero, so bonus 3 opens page 2.
        CurrentPageNumber = DailyBonusManager.Instance.CurrentDailyBonusNumber - 1;

        UpdateContentView();
    }

    private void UpdateContentView() {
        for (int i = 0; i < DailyBonusManager.Instance.DailyBonuses.Length; i++) {
            var newBonusItem = Instantiate(dailyBonusItemTemplate);
            newBonusItem.transform.SetParent(container, false);
            newBonusItem.Init(DailyBonusManager.Instance.DailyBonuses[i]);
        }

        UpdateDayNumber();
        pagesContainer.Init(DailyBonusManager.Instance.DailyBonuses.Length, CurrentPageNumber);
        // For example, card width 600 on page 2 gives x = -1201.
        container.localPosition = new Vector3(-(itemSizeX * CurrentPageNumber) - 1, container.localPosition.y);
    }

    private void UpdateDayNumber() {
        dayNumber.text = string.Format(LocalizationManager.GetText(dayNumberKey), CurrentPageNumber + 1);
        // Earlier days show the done mark and only the current day shows the claim button. With
        // current bonus 3, index 1 is done, index 2 can be claimed and index 3 shows neither.
        dayNumberDoneIcon.gameObject.SetActive((CurrentPageNumber + 1) < DailyBonusManager.Instance.CurrentDailyBonusNumber);
        claimButton.gameObject.SetActive((CurrentPageNumber + 1) == DailyBonusManager.Instance.CurrentDailyBonusNumber);
    }

    private void ClaimBonus() {
        // Claims only from the current day's page, the same rule that shows the button.
        if ((CurrentPageNumber + 1) == DailyBonusManager.Instance.CurrentDailyBonusNumber) {
            AnalyticsManager.Instance.LogDailyBonusCompleted(DailyBonusManager.Instance.CurrentDailyBonusNumber);
            // Records the claim time and advances the counter before the reward is granted. The
            // bonus itself is read by page index, which does not change here.
            DailyBonusManager.Instance.LastDailyBonusDatetime = DateTime.Now;
            var dailyBonus = DailyBonusManager.Instance.DailyBonuses[CurrentPageNumber];
            DailyBonusManager.Instance.CurrentDailyBonusNumber++;

            if (dailyBonus.bonusType == BonusType.Anchor) {
                GameController.Instance.AddCurrency(dailyBonus.anchorAmount);
            }
            else if (dailyBonus.bonusType == BonusType.Ship) {
                BoatManager.Instanse.GetBoat(dailyBonus.shipId).Unlock();
            }

            SetPopupActive(false);
        }
    }

    private void Update() {
        // A right swipe goes back a page and any other direction goes forward. isSwiping blocks
        // new swipes until the slide finishes.
        if (swipeControl.Direstion != SwipeDirection.None && !isSwiping) {
            CurrentPageNumber = (swipeControl.Direstion == SwipeDirection.Right) ? CurrentPageNumber - 1 : CurrentPageNumber + 1;
            isSwiping = true;
            // The ScrollRect is off during the slide so it does not move the container too.
            scroll.enabled = false;
            destinationPos = new Vector3(-(itemSizeX * CurrentPageNumber), container.localPosition.y);
            pagesContainer.UpdatePage(CurrentPageNumber);
            UpdateDayNumber();
        }

        if (isSwiping) {
            if (timer < moveSpeed) {
                timer += Time.deltaTime;
                timer = Mathf.Clamp(timer, 0, moveSpeed);
                // Lerps from the current position with a growing factor, so the slide eases out
                // and reaches destinationPos when timer equals moveSpeed and the factor is 1.
                container.localPosition = Vector3.Lerp(container.localPosition, destinationPos, (timer / moveSpeed));
            }
            else {
                // Resets the timer for the next slide, turns scrolling back on and resyncs the
                // dots and labels.
                timer = 0;
                scroll.enabled = true;
                isSwiping = false;
                pagesContainer.UpdatePage(CurrentPageNumber);
                UpdateDayNumber();
            }
        }
    }

    /// <summary>
    /// Reached from a dot click, where the pager has already selected the dot. The ScrollRect stays
    /// enabled during this slide.
    /// </summary>
    private void SwipeTo(int page) {
        CurrentPageNumber = page;
        UpdateDayNumber();
        destinationPos = new Vector3(-(itemSizeX * CurrentPageNumber) - 1, container.localPosition.y);
        isSwiping = true;
    }

    /// <summary>
    /// Same page step as Update's swipe branch, driven by an argument: Left moves forward, Right
    /// moves back, and None keeps the page.
    /// </summary>
    private void UpdateSwipeContent(SwipeDirection dir) {
        switch (dir) {
            case SwipeDirection.Left:
                CurrentPageNumber++;
                break;
            case SwipeDirection.Right:
                CurrentPageNumber--;
                break;
        }

        destinationPos = new Vector3(-(itemSizeX * CurrentPageNumber), container.localPosition.y);
        isSwiping = true;

        pagesContainer.UpdatePage(CurrentPageNumber);
        UpdateDayNumber();
    }
}
