using UnityEngine;

/// <summary>
/// Conducts the screens: the start panel over the demo, the game screen, the continue offer, the
/// results and the store. The results' Missions button stays unhandled.
/// </summary>
public class GuiMainController : MonoBehaviour
{
    [SerializeField]
    private GameObject startPanel;
    [SerializeField]
    private GuiGameScreen gameScreen;
    [SerializeField]
    private GuiContinueScreen continueScreen;
    [SerializeField]
    private GuiLooseScreen looseScreen;
    [SerializeField]
    private GuiStoreScreen storeScreen;

    private void Start()
    {
        GameController.Instance.StartNewDemo();
        startPanel.SetActive(true);
        GameController.Instance.GameEnd.AddListener(OnGameEnd);
        GuiPoliceDialog.OnClose += GameController.Instance.ShowLooseScreen;
        looseScreen.OnPlayButtonClick += PlayFromResults;
        looseScreen.OnCloseButtonClick += CloseResults;
        looseScreen.OnStoreButtonClick += () => looseScreen.OpenOtherScreenAndCloseThis(storeScreen);
    }

    private void OnDestroy()
    {
        GuiPoliceDialog.OnClose -= GameController.Instance.ShowLooseScreen;
    }

    public void PlayButton()
    {
        startPanel.SetActive(false);
        gameScreen.SetActive(true);
        gameScreen.SetUpStartlineText(false);
        GameController.Instance.StartNewGame();
    }

    private void OnGameEnd()
    {
        if (GameController.Instance.IsContinueAvailable)
            gameScreen.OpenOtherScreenAndCloseThis(continueScreen);
        else
            ShowResults(gameScreen);
    }

    public void ContinueGameFromContinueScreen()
    {
        continueScreen.OpenOtherScreenAndCloseThis(gameScreen);
        gameScreen.SetUpStartlineText(true);
        GameController.Instance.ContinueGame();
    }

    public void StopGameFromContinueScreen()
    {
        ShowResults(continueScreen);
    }

    private void PlayFromResults()
    {
        looseScreen.OpenOtherScreenAndCloseThis(gameScreen);
        gameScreen.SetUpStartlineText(false);
        GameController.Instance.StartNewGame();
    }

    private void CloseResults()
    {
        looseScreen.SetActive(false);
        startPanel.SetActive(true);
        GameController.Instance.StartNewDemo();
    }

    /// <summary>
    /// Opens the results before filling them: SetUpResults starts a coroutine, which an inactive
    /// screen cannot run.
    /// </summary>
    private void ShowResults(GuiBase from)
    {
        from.OpenOtherScreenAndCloseThis(looseScreen);
        looseScreen.SetUpResults(Mathf.RoundToInt(GameController.Instance.CurrentAmountOfPoints), GameController.Instance.BestAmountOfPoints);
    }
}
