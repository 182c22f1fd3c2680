/*
 * Debug overlay that shows the boat rotation power and the Handwheel action time every frame. It
 * enables the two ad test buttons only while their ads are ready. Buttons can add to either tuning
 * value or show an ad.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GuiDebugPanel : MonoBehaviour
{
    public Text RotationText;
    public Text DelayText;
    public Button interstitial;
    public Button rewarded;
    
    private Handwheel _handwheel;
    private GameController _gameController;

    private void Awake()
    {
        // Uses the first Handwheel found in the scene, and Update and AddDelay read it every time.
        _handwheel = FindObjectOfType<Handwheel>();
        _gameController = GameController.Instance;
    }

    private void Update()
    {
        // Invariant culture keeps a dot as the decimal separator whatever the device locale.
        RotationText.text = GameController.Instance.boatRotationPower.ToString(CultureInfo.InvariantCulture);
        DelayText.text = _handwheel.actionTime.ToString(CultureInfo.InvariantCulture);
        interstitial.enabled = AdManager.Instance.IsInterstitialReady();
        rewarded.enabled = AdManager.Instance.IsRewardedVideoReady();
    }

    public void ShowRewarded()
    {
        AdManager.Instance.ShowRewardedVideo();
    }

    public void ShowInterstitial()
    {
        AdManager.Instance.ShowInterstitial();
    }

    public void AddRotation(float amount)
    {
        GameController.Instance.boatRotationPower += amount;        
    }

    public void AddDelay(float amount)
    {
        _handwheel.actionTime += amount;
    }
}
