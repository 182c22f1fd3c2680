/*
 * Adds a click sound and a press scale animation to a Unity Button, and works with ButtonsManager
 * to track one pressed button at a time. OnPointerDown shrinks the target to 0.9, records this
 * button as ClickedGuiButton and calls ButtonDown. OnPointerUp scales back to 1 and calls
 * ButtonUp. ButtonsManager's OnCanClick event switches interactable on every other GuiButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    [SerializeField]
    private Transform targetAnimation;

    private Vector3 normalScale = new Vector3(1f, 1f, 1f);
    private Vector3 hoverScale = new Vector3(0.9f, 0.9f, 0.9f);
    private float animationTime = 0.1f;

    private Button button;
    private bool isExit = false;

	protected virtual void Awake () { 
		button = GetComponent<Button>();
		button.onClick.AddListener(PlaySound);
        // Removed in OnDestroy, so the static event keeps no destroyed button.
        ButtonsManager.OnCanClick += ClickUpdate;

        // Without an assigned target, the button animates its own transform.
        if (targetAnimation == null) {
            targetAnimation = button.transform;
        }

        
    }

    private void Start() {
        if(targetAnimation == null) {
            targetAnimation = button.transform;
        }
    }

    private void OnDestroy() {
        ButtonsManager.OnCanClick -= ClickUpdate;
    }

    public void PlaySound() {
        SoundController.Instance.PlayAdditionalSound(AdditionalSoundEnum.ButtonClick);
    }

	protected virtual void OnEnable () {
        // Restores full scale on enable, because disabling the object stops a running scale
        // coroutine partway.
        button.transform.localScale = normalScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored while ButtonsManager reports a click in progress, so only the first
        // pressed button records itself.
        if (!ButtonsManager.ButtonClicked) {
            StartCoroutine(AnimagteButton(true));
            ButtonsManager.ClickedGuiButton = this;
            ButtonsManager.Instance.ButtonDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        StartCoroutine(AnimagteButton(false));
        ButtonsManager.Instance.ButtonUp();
    }

    private void ClickUpdate(bool status) {
        // The button recorded as pressed keeps its current interactable state.
        if(ButtonsManager.ClickedGuiButton != this) {
            button.interactable = status;
        }
    }

    public void Click() {
        ButtonsManager.Instance.ButtonClick();
    }

    private IEnumerator AnimagteButton(bool isDown) {
        Vector3 startScale = targetAnimation.localScale;
        Vector3 endScale = isDown ? hoverScale : normalScale;
        float timer = 0f;

        while (timer < animationTime) {
            timer += Time.deltaTime;
            // The clamp makes the last frame land exactly on the end scale. For example, a 0.06 s
            // frame after 0.07 s gives 0.1, not 0.13.
            timer = Mathf.Clamp(timer, 0, animationTime);

            targetAnimation.localScale = Vector3.Lerp(startScale, endScale, timer / animationTime);

            yield return null;
        }

        targetAnimation.localScale = endScale;
    }

    private void SetUpScale(float scale) {
        targetAnimation.localScale = new Vector3(scale, scale, scale);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isExit = true;
    }
}
