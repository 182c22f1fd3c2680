/*
 * Fades the alpha of every Image and Text under this object, inactive ones included.
 * StartAnimation stops any running fade, sets the start alpha, waits delay seconds, then changes
 * alpha linearly over animationTime and finishes on the exact target. Only alpha changes, so each
 * component keeps its own colour.
 */
using CustomTools.Extensions.Core.Array;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuiFadeAnimation : MonoBehaviour {
    private Image[] childImages = new Image[0];
    private Text[] childTexts = new Text[0];

    private Image[] images {
        get {
            // Finds the children on first use and caches them. If none were found, the search
            // repeats on every access.
            return childImages = (childImages.IsNullOrEmpty()) ? GetComponentsInChildren<Image>(true) : childImages;
        }
    }

    private Text[] texts {
        get {
            return childTexts = (childTexts.IsNullOrEmpty()) ? GetComponentsInChildren<Text>(true) : childTexts;
        }
    }

    public void StartAnimation(bool isRevealing, float delay, float animationTime) {
        // Stopping first keeps two fades from writing alpha on the same frame.
        StopAllCoroutines();
        StartCoroutine(AnimationCoroutine(isRevealing, delay, animationTime));
    }

    public void SetUpStartAnimationPosition(bool isRevealing) {
        SetUpFade((isRevealing) ? 0f : 1f);
        transform.localScale = Vector3.one;
    }

    private IEnumerator AnimationCoroutine(bool isRevealing, float delay, float animationTime) {
        SetUpFade((isRevealing) ? 0f : 1f);

        yield return new WaitForSeconds(delay);

        float timer = 0;

        while (timer <= animationTime) {
            // For example, revealing with animationTime 0.5 at timer 0.2 gives alpha 0.4.
            SetUpFade((isRevealing) ? timer / animationTime: 1f - (timer / animationTime));
            yield return null;
            timer += Time.deltaTime;
        }

        // The loop's last step stops short of the end, so this sets the exact final alpha.
        SetUpFade((isRevealing) ? 1f : 0f);

    }

    private void SetUpFade(float fade) {
        fade = Mathf.Clamp(fade, 0f, 1f);
        Color col = Color.white;

        for (int i = 0; i < images.Length; i++) {
            col = images[i].color;
            col.a = fade;
            images[i].color = col;
        }

        for (int i = 0; i < texts.Length; i++) {
            col = texts[i].color;
            col.a = fade;
            texts[i].color = col;
        }
    }

}
