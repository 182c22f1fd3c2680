/*
 * Shows the loose screen with the last result and the best score. Clicks on the mission, store,
 * play and close buttons become events, but each is raised only while IsAnimationOver is true.
 * SetActive also asks RateManager to try its rate screen. Setting results requests an interstitial
 * ad after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomTools.Extensions.Core.Action;

public class GuiLooseScreen : GuiBase {
    [SerializeField]
    private Text resultsPoints;

    [SerializeField]
    private Text bestPointsAmountText;

    [SerializeField]
    private string bestPointsKey;

    [SerializeField]
    private Button missionButton;
    [SerializeField]
    private Button storeButton;
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button closeButton;

    public event Action OnMissionButtonClick;
    public event Action OnStoreButtonClick;
    public event Action OnPlayButtonClick;
    public event Action OnCloseButtonClick;

    private void Awake () {
        missionButton.onClick.AddListener(Mission_OnClick);
        storeButton.onClick.AddListener(StoreButton_OnClick);
        playButton.onClick.AddListener(PlayButton_OnClick);
        closeButton.onClick.AddListener(CloseButton_OnClick);
    }

    private void CloseButton_OnClick () {
        if (IsAnimationOver) {
            OnCloseButtonClick.SafeInvoke ();
        }
    }

    private void Mission_OnClick () {
        if (IsAnimationOver) {
            OnMissionButtonClick.SafeInvoke();
        }
    }

    private void PlayButton_OnClick () {
        if (IsAnimationOver) {
            OnPlayButtonClick.SafeInvoke();
        }
    }

    /// <summary>
    /// This is public so GuiGiftScreen.BoatsButton can raise the same guarded store event.
    /// </summary>
    public void StoreButton_OnClick () {
        if (IsAnimationOver) {
            OnStoreButtonClick.SafeInvoke();
        }
    }

    public override void SetActive(bool status, float delay = 0)
    {
        base.SetActive(status, delay);
        // This runs on both show and hide, because status is not checked.
        RateManager.Instance.TryShowRateScreen();
    }

    public void SetUpResults (int results, int bestResults) {
        resultsPoints.text = results.ToString();
        // The localized text serves as a format string, filled with the best result.
        bestPointsAmountText.text = string.Format(LocalizationManager.GetText(bestPointsKey), bestResults.ToString());
        StartCoroutine (TryToShowInterstitialAdBetweenSessions ());
    }

    private IEnumerator TryToShowInterstitialAdBetweenSessions () {
        yield return new WaitForSeconds (0.5f);
        adManager.ShowInterstitialBetweenGameSessions();
    }
}
