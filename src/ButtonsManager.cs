/*
 * Throttles button presses through static flags. A press clears CanClick and raises OnCanClick.
 * After waitingTimer real seconds, a coroutine restores CanClick, clears ButtonClicked and raises
 * the event again.
 */
using System;
using System.Collections;
using CustomTools.Extensions.Core.Action;
using UnityEngine;

public class ButtonsManager : MonoBehaviour
{
    public static ButtonsManager Instance;
    public static bool CanClick;
    public static bool ButtonClicked;
    public static GuiButton ClickedGuiButton;

    [SerializeField]
    private float waitingTimer = 3;

    public static event Action<bool> OnCanClick;

    void Awake()
    {
        Instance = this;
        CanClick = true;
    }

    public void ButtonClick()
    {
        if (CanClick)
        {
            StartCoroutine(WaitAfterClick());
        }
    }

    public void ButtonDown()
    {
        ButtonClicked = true;
        CanClick = false;
        OnCanClick.SafeInvoke(CanClick);
    }

    public void ButtonUp()
    {
        StartCoroutine(WaitAfterClick());
    }

    private IEnumerator WaitAfterClick()
    {
        // This is a real-time wait, so the lock lifts after 3 seconds by default even while
        // Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(waitingTimer);
        CanClick = true;
        ButtonClicked = false;
        OnCanClick.SafeInvoke(CanClick);
    }
}
