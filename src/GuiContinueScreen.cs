/*
 * Runs the offer to continue a lost run in exchange for a rewarded ad. Opening starts a
 * five-second countdown drawn on a shrinking circle, and when it runs out it acts like No Thanks.
 * Both buttons are ignored during the first second. Continue shows a rewarded video with game time
 * frozen. A finished ad resumes play through GuiMainController. No Thanks, a missing ad or an
 * unfinished ad stops the game, logs the refusal and raises OnCloseButton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using CustomTools.Extensions.Core.Action;

public class GuiContinueScreen : GuiBase {
    [SerializeField]
    private ContinueCircleView continueCircleView;
    [SerializeField]
    private GuiMainController guiMainController;

    private const float continueTime = 5f;
    private const float noThanksTime = 1f;

    private bool isContinueWasPressed;
    private Coroutine continueCoroutine;

    private float timeWhenContinueScreenOpened;

    public event Action OnCloseButton;

    private bool IsButtonCanBePressed() {
        // For example, if the screen opened at 10.0, a press at 10.6 is ignored and one at 11.0 is
        // accepted.
        return (Time.time - timeWhenContinueScreenOpened >= noThanksTime);
    }

    public override void SetActive(bool status, float delay = 0) {
        base.SetActive(status, delay);

        if (status) {
            // Each opening resets the continue flag and the timestamp that the one-second guard
            // measures from.
            continueCoroutine = StartCoroutine(ContinueCoroutine());
            isContinueWasPressed = false;
            timeWhenContinueScreenOpened = Time.time;
        }
    }

    private IEnumerator ContinueCoroutine() {
        float timer = 0f;

        while (timer < continueTime) {
            // The fill drops from 1 to 0, so it is 0.5 at 2.5 s.
            continueCircleView.FillAmount = 1f - (timer / continueTime);
            timer += Time.deltaTime;

            timer = Mathf.Clamp(timer, 0, continueTime);

            yield return null;
        }

        NoThanksButton();
    }

    public void NoThanksButton() {
        if (!IsButtonCanBePressed()) {
            return;
        }

        StopCoroutine(continueCoroutine);

        // Once an ad has earned the continue, a later countdown end only raises OnCloseButton,
        // without stopping the game or logging a refusal.
        if (!isContinueWasPressed) {
            guiMainController.StopGameFromContinueScreen();
            AnalyticsManager.Instance.LogOfferContinueForRewardedAd(false);
        }

        OnCloseButton.SafeInvoke();
    }

    public void ContinueButton() {
        if (!IsButtonCanBePressed()) {
            return;
        }

        if (adManager.IsRewardedVideoReady()) {
            adManager.RewardedAdWatched.AddListener(OnRewardedAdWatched);
            adManager.ShowRewardedVideo();
            // Freezes game time while the ad plays, and OnRewardedAdWatched sets it back to 1.
            Time.timeScale = 0f;
        }
        else {
            NoThanksButton();
        }
    }

    private void OnRewardedAdWatched(bool status) {
        Time.timeScale = 1f;

        if (status == true) {
            isContinueWasPressed = true;
            guiMainController.ContinueGameFromContinueScreen();
            AnalyticsManager.Instance.LogOfferContinueForRewardedAd(true);
        }
        else
            NoThanksButton();


        // Removes the listener so later ads do not call back into this screen.
        adManager.RewardedAdWatched.RemoveListener(OnRewardedAdWatched);
    }
}
