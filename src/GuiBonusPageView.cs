/*
 * Draws one page dot of the daily bonus pager. Init stores the dot's zero-based index,
 * UpdateSelect resizes and recolours it, and a click raises OnClick with that index. The dot with
 * index 6 also owns a reward bubble. The bubble is hidden while that dot is selected and stays
 * hidden while day seven is the bonus to claim.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomTools.Extensions.Core.Action;

public class GuiBonusPageView : MonoBehaviour {
    private int pageNumber;
    private Button button;

    [SerializeField]
    private Image lastDayRewardBubble;

    [SerializeField]
    private Color selectPageColor;
    [SerializeField]
    private Color unSelectPageColor;
    [SerializeField]
    private int selectSize;
    [SerializeField]
    private int unSelectSize;

    public event Action<int> OnClick;

    private void Awake() {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClickUpdate);
        // Starts hidden, and Init and UpdateSelect decide when it appears.
        lastDayRewardBubble.gameObject.SetActive(false);
    }

    public void Init(int number) {
        pageNumber = number;

        // Index 6 is the seventh page. CurrentDailyBonusNumber counts from one, hence the
        // comparison with pageNumber + 1.
        if (pageNumber == 6 && lastDayRewardBubble != null) {
            if (DailyBonusManager.Instance.CurrentDailyBonusNumber != pageNumber + 1)
            lastDayRewardBubble.gameObject.SetActive(true);
        }
    }

    public void UpdateSelect(bool isSelect) {
        if (!isSelect) {
            // The dot is square, so both sides take unSelectSize.
            GetComponent<RectTransform>().sizeDelta = new Vector2(unSelectSize, unSelectSize);
            GetComponent<Image>().color = unSelectPageColor;

            // The bubble is hidden while this last page is selected and shown again when another
            // page is selected, unless day seven is the one to claim now, as in Init.
            if (pageNumber == 6 && lastDayRewardBubble != null && DailyBonusManager.Instance.CurrentDailyBonusNumber != pageNumber + 1) {
                lastDayRewardBubble.gameObject.SetActive(true);
            }
        }
        else {
            GetComponent<RectTransform>().sizeDelta = new Vector2(selectSize, selectSize);
            GetComponent<Image>().color = selectPageColor;

            if (pageNumber == 6 && lastDayRewardBubble != null) {
                lastDayRewardBubble.gameObject.SetActive(false);
            }
        }
    }

    private void OnClickUpdate() {
        OnClick.SafeInvoke(pageNumber);
    }

}
