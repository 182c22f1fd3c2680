/*
 * Keeps one of two hand-wheel variants, chosen by UiMenuManager.ScreenOfIphoneX. It destroys the
 * parent object of the other variant. After Start subscribes to GameController status changes, the
 * chosen one is hidden on Police or NotInGame and shown on Preparation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiHandWheelPanel : MonoBehaviour {

    [SerializeField]
    private Handwheel handWheel;

    [SerializeField]
    private Handwheel xPhoneXHandwheel;

    private Handwheel currenHandwheel;

    private GameController gameController;

    private void Awake () {
        if (UiMenuManager.ScreenOfIphoneX) {
            currenHandwheel = xPhoneXHandwheel;
            Destroy (handWheel.transform.parent.gameObject);
        } else {
            currenHandwheel = handWheel;
            Destroy(xPhoneXHandwheel.transform.parent.gameObject);
        }
        // The chosen variant's parent is activated, and the other parent was destroyed above, so
        // only one wheel stays in the scene.
        currenHandwheel.transform.parent.gameObject.SetActive(true);
    }

	private void Start () {
        gameController = GameController.Instance;
        gameController.GameStatusChanged.AddListener(OnGameStatusChanged);
    }

    private void OnGameStatusChanged(GameStatus gameStatus)
    {
        switch (gameStatus)
        { 
            case GameStatus.Police:
            case GameStatus.NotInGame:
                currenHandwheel.SetActive(false);
                break;
            case GameStatus.Preparation:
                currenHandwheel.SetActive(true);
                break;
        }
    }
}
