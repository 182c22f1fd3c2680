/*
 * Slides a rewarded-ad button in from one button-width to the left whenever AdManager reports a
 * rewarded video ready, and pulls it back when none is ready. A successful view grants 20 currency
 * through GameController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GuiAnchorsForRewardedVideo : MonoBehaviour
{
    [SerializeField]
    private RectTransform rewardedButton;
    private AdManager adManager;
    private Vector2 startLocalPosition;
    private const int rewardAmount = 20;

    private void Awake()
    {
        adManager = AdManager.Instance;
    }

    private void Start()
    {
        startLocalPosition = rewardedButton.localPosition;
        // OnEnable can run before Start; the flag keeps it from resetting the button before the
        // rest position is known.
        isLocalPositionWasSetUp = true;
        ResetButton();
    }

    private bool isLocalPositionWasSetUp;

    private void OnEnable()
    {
        if (isLocalPositionWasSetUp)
            ResetButton();
    }

    bool isButtonReady;
    readonly float animationTime = 1.5f;
    void Update()
    {
        if (!isButtonReady)
        {
            if (adManager.IsRewardedVideoReady())
                StartRewardedButton();
        }
        else
        {
            if (!adManager.IsRewardedVideoReady())
                ResetButton();
        }
    }

    void ResetButton()
    {
        isButtonReady = false;
        ResetPosition();
    }

    void ResetPosition()
    {
        // Offsets the button left by its own width from the stored rest position.
        rewardedButton.localPosition = startLocalPosition - new Vector2(rewardedButton.rect.width, 0);
    }

    void StartRewardedButton()
    {
        isButtonReady = true;
        StartCoroutine(ButtonAnimation());
    }

    IEnumerator ButtonAnimation()
    {
        ResetPosition();
        yield return new WaitForSeconds(0.5f);
        float timer = 0;
        while (timer < animationTime)
        {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0, animationTime);
            // Lerps from the current position with a rising fraction, so the motion eases out and
            // reaches the rest position exactly when timer equals animationTime.
            rewardedButton.localPosition = Vector2.Lerp(rewardedButton.localPosition, startLocalPosition, timer / animationTime);
        }
    }

    public void ShowAd()
    {
        // The listener removes itself after its first callback, so each ShowAd grants at most one
        // reward.
        adManager.RewardedAdWatched.AddListener(GiveRewardForAdWatched);
        adManager.ShowRewardedVideo();
        StartCoroutine(ResetButtonAfterDelay());
    }

    void GiveRewardForAdWatched(bool status)
    {
        if (status)
        {
            GameController.Instance.AddCurrency(rewardAmount);
            AnalyticsManager.Instance.LogAnchorsForRewardedAd();
        }
        adManager.RewardedAdWatched.RemoveListener(GiveRewardForAdWatched);
    }

    IEnumerator ResetButtonAfterDelay()
    {
        ResetPosition();
        yield return new WaitForSeconds(1f);
        // After one second Update checks readiness again and replays the slide-in if another video
        // is ready.
        isButtonReady = false;
    }
}
