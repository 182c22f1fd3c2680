using System;
using System.Collections;
using UnityEngine;
using CustomTools.Extensions.Core.Action;

/// <summary>
/// Scales its object from 0 to 1 to show it, or from 1 to 0 to hide it, then calls onEnd.
/// </summary>
public class GuiScaleAnimation : MonoBehaviour
{
    [SerializeField]
    private float animationTime = 0.2f;

    public void StartAnimation(bool isShowing, Action onEnd = null)
    {
        // A new run replaces one still going, so a quick show after a hide does not fight it.
        StopAllCoroutines();
        StartCoroutine(AnimationCoroutine(isShowing, onEnd));
    }

    private IEnumerator AnimationCoroutine(bool isShowing, Action onEnd)
    {
        float timer = 0f;
        while (timer < animationTime)
        {
            transform.localScale = Vector3.one * (isShowing ? timer / animationTime : 1f - timer / animationTime);
            yield return null;
            timer += Time.deltaTime;
        }
        transform.localScale = isShowing ? Vector3.one : Vector3.zero;
        onEnd.SafeInvoke();
    }
}
