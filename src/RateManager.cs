/*
 * Counts finished games through GameController's GameEnd event. The rating screen is shown once,
 * when at least 5 games are recorded and the current score is 250 or more. The shown flag persists
 * in PlayerPrefs.
 */
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public static RateManager Instance;

    [SerializeField]
    private GuiRateScreen guiRateScreen;

    private int GamesCountInAllTime
    {
        get { return PlayerPrefs.GetInt("GamesCountInAllTime", 0); }
        set { PlayerPrefs.SetInt("GamesCountInAllTime", value); }
    }

    private bool IsShowed
    {
        get { return PlayerPrefs.GetInt("IsRateScreenShowed", 0).Equals(1); }
        set { if (value) PlayerPrefs.SetInt("IsRateScreenShowed", 1); }
    }

    public void TryShowRateScreen()
    {
        if (GamesCountInAllTime >= 5 && GameController.Instance.CurrentAmountOfPoints >= 250 && !IsShowed)
        {
            IsShowed = true;
            // Detaching stops the game counter for the rest of this session.
            GameController.Instance.GameEnd.RemoveListener(UpdateGamesCount);
            guiRateScreen.SetActive(true);
            AdManager.Instance.SkipNextInterstitial();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Once the screen has been shown, later sessions do not subscribe.
        if (!IsShowed)
        {
            GameController.Instance.GameEnd.AddListener(UpdateGamesCount);
        }
    }

    private void UpdateGamesCount()
    {
        GamesCountInAllTime++;
    }
}
