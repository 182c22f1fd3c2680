using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start line over the game screen: counts down the seconds before the run starts, then hides.
/// </summary>
public class GuiStartLine : MonoBehaviour
{
    [SerializeField]
    private Text startText;
    [SerializeField]
    private Text counterText;
    [SerializeField]
    private string startKey = "GUI_Startline_Start";
    [SerializeField]
    private string continueKey = "GUI_Startline_Continue";

    public void StartAnimationWithDelay(float seconds)
    {
        // Shown first: a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(CountdownCoroutine(seconds));
    }

    public void SetStartText(bool isContinue)
    {
        startText.text = LocalizationManager.GetText(isContinue ? continueKey : startKey);
    }

    private IEnumerator CountdownCoroutine(float seconds)
    {
        while (seconds > 0f)
        {
            counterText.text = Mathf.CeilToInt(seconds).ToString();
            yield return null;
            seconds -= Time.deltaTime;
        }
        gameObject.SetActive(false);
    }
}
