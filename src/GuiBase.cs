/*
 * Base for menu screens that animate their GuiFadeAnimation children. SetActive(true) activates
 * the object and starts the children one after another. SetActive(false) disables the buttons,
 * runs the children in reverse order and then deactivates the object. Buttons are re-enabled only
 * after the whole animation time has passed. OpenOtherScreenAndCloseThis starts closing this
 * screen and opens the target after this screen's animation time, so the two run one after the
 * other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CustomTools.Extensions.Core.Array;
using System.Collections.Generic;

public abstract class GuiBase : MonoBehaviour
{
    protected GameController gameController;
    protected AdManager adManager;

    private const float delayBetweenElements = 0.05f;
    private const float revealTime = 0.2f;


    protected virtual void Start()
    {
        gameController = GameController.Instance;
        adManager = AdManager.Instance;
        // Buttons are collected in Start, so a SetActive call before Start finds an empty array.
        allButtons = GetComponentsInChildren<Button>();
    }

    private Button[] allButtons = new Button[0];

    private void SetActiveButtons(bool status)
    {
        foreach (var button in allButtons)
        {
            button.enabled = status;
        }
    }

    public void OpenOtherScreenAndCloseThis(GuiBase whatToOpen)
    {
        // Ignored while a transition on this screen is still running.
        if (canStatusBeChanged)
        {
            SetActiveButtons(false);

            SetActive(false);
            var delay = GetAnimationTime();
            whatToOpen.SetActive(true, delay);
        }
    }

    public virtual void SetActive(bool status, float delay = 0f)
    {
        if (status)
        {
            gameObject.SetActive(true);
        }
        else
        {
            SetActiveButtons(false);
        }
        // The coroutine only starts on an active object; hiding a screen that is already inactive
        // just disables its buttons.
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
            StartCoroutine(SetObjectStatusAfterAnimationAnUInlockStatusChangeness(status,delay));
    }

    private bool canStatusBeChanged = true;
    public bool IsAnimationOver { get; protected set; }

    private IEnumerator SetObjectStatusAfterAnimationAnUInlockStatusChangeness(bool status, float delay)
    {
        canStatusBeChanged = false;
        IsAnimationOver = false;
        StartCoroutine(StartAnimationCoroutine(status, delay));
        yield return new WaitForSeconds(delay);
        // The total wait is the opening delay plus the animation time, so state flips only after
        // every element has finished.
        yield return new WaitForSeconds(GetAnimationTime());
        canStatusBeChanged = true;
        IsAnimationOver = true;
        SetActiveButtons(status);
        if (!status)
            gameObject.SetActive(false);
    }

    private GuiFadeAnimation[] animations = new GuiFadeAnimation[0];

    private IEnumerator StartAnimationCoroutine(bool status, float delay)
    {
        // Filled once on first use and never refreshed, so children added later are not animated.
        if (animations.IsNullOrEmpty())
            ArrayExtensions.AddRange(ref animations, GetComponentsInChildren<GuiFadeAnimation>());
        foreach (var animation in animations)
        {
            animation.SetUpStartAnimationPosition(status);
        }
        yield return new WaitForSeconds(delay);
        float currentDelay = 0;
        var list = status ? animations : ReverseAndGet();
        foreach (var animation in list)
        {
            animation.StartAnimation(status, currentDelay, revealTime);
            currentDelay += delayBetweenElements;
        }
    }

    public float GetAnimationTime()
    {
        if (animations.IsNullOrEmpty())
            ArrayExtensions.AddRange(ref animations, GetComponentsInChildren<GuiFadeAnimation>());
        // With four animations: 4 × 0.05 + 0.2 = 0.4 seconds.
        return animations.Length * delayBetweenElements + revealTime;
    }

    private GuiFadeAnimation[] ReverseAndGet()
    {
        List<GuiFadeAnimation> list = new List<GuiFadeAnimation>(animations);
        list.Reverse();
        return list.ToArray();
    }
}
