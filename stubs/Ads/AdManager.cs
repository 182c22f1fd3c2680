// Stand-in for the ad network's SDK wrapper (not its code), named in the README: there is no
// network, so ads are always ready, a rewarded video always reports itself watched and an
// interstitial is only logged.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Placed in the scene; shows rewarded videos and interstitials until ads are turned off.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance;

    /// <summary>
    /// Raised with true about a second of real time after ShowRewardedVideo.
    /// </summary>
    public UnityEvent<bool> RewardedAdWatched = new UnityEvent<bool>();

    private bool skipNextInterstitial;

    public bool IsAdsTurnedOff => PlayerPrefs.GetInt("AdsTurnedOff", 0) == 1;

    private void Awake()
    {
        Instance = this;
    }

    public void TurnOffAds()
    {
        PlayerPrefs.SetInt("AdsTurnedOff", 1);
    }

    public bool IsRewardedVideoReady()
    {
        return true;
    }

    public bool IsInterstitialReady()
    {
        return !IsAdsTurnedOff;
    }

    public void ShowRewardedVideo()
    {
        Debug.Log("AdManager: rewarded video shown");
        StartCoroutine(FinishRewardedVideo());
    }

    /// <summary>
    /// Waits in unscaled time, since callers pause the game while the video plays.
    /// </summary>
    private IEnumerator FinishRewardedVideo()
    {
        yield return new WaitForSecondsRealtime(1f);
        RewardedAdWatched.Invoke(true);
    }

    public void ShowInterstitial()
    {
        if (!IsAdsTurnedOff)
            Debug.Log("AdManager: interstitial shown");
    }

    /// <summary>
    /// Shows one unless SkipNextInterstitial was called since the last one.
    /// </summary>
    public void ShowInterstitialBetweenGameSessions()
    {
        if (skipNextInterstitial)
            skipNextInterstitial = false;
        else
            ShowInterstitial();
    }

    public void SkipNextInterstitial()
    {
        skipNextInterstitial = true;
    }
}
