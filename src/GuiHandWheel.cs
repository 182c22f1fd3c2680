/*
 * Shows the hand-wheel sprite. SetUpHandWheelSprite swaps the sprite and alpha, plays a selection
 * haptic and scales the image from 0 to full size over 0.15 s. The start variant sets the sprite
 * at full alpha with no animation. Both rely on Awake having cached the components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class GuiHandWheel : MonoBehaviour {
	
    private Image thisImage;
    
    [SerializeField]
    private CanvasGroup thisCanvasGroup;

    private const float time = 0.15f;

    private void Awake () {
        thisImage = GetComponent<Image>();
        // This replaces whatever CanvasGroup was assigned in the inspector.
        thisCanvasGroup = GetComponent<CanvasGroup>();
    }

    // Setuping sprite and alpha
    public void SetUpHandWheelSprite (Sprite sprite, float alpha = 1f) {
        thisImage.sprite = sprite;
        thisCanvasGroup.alpha = alpha;

        // Stopping a scale still in progress keeps two animations from fighting over localScale.
        StopAllCoroutines();

        StartCoroutine (ScaleAnimation ());
    }

    // Started sprite used only in awake
    public void SetUpHandWheelSpriteAtStart (Sprite sprite) {
        thisCanvasGroup.alpha = 1f;
        thisImage.sprite = sprite;
    }

    // Doing animation
    private IEnumerator ScaleAnimation () {
		MMVibrationManager.Haptic (HapticTypes.Selection);
        transform.localScale = Vector3.zero;

        float timer = 0f;

        while (timer < time) {
			yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0, time);

            // The scale grows linearly with uniform x, y and z.
            transform.localScale = new Vector3 (timer/time, timer/time, timer/time);
        }
    }
}
