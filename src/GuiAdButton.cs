/*
 * Hides this button at start when ads are already off. TurnOffAd switches ads off and deactivates
 * the button one frame later.
 */
using System.Collections;
using UnityEngine;

public class GuiAdButton : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(!AdManager.Instance.IsAdsTurnedOff);
    }

    public void TurnOffAd()
    {
        AdManager.Instance.TurnOffAds();
        StartCoroutine(WaitOneFrameAndSetActiveFalse());
    }

    IEnumerator WaitOneFrameAndSetActiveFalse()
    {
        yield return null;
        gameObject.SetActive(false);
    }
}
