/*
 * Bobs an object endlessly. After a random delay of up to a second, it rises by length and sinks
 * back, each leg taking about 1/speed seconds. Meanwhile its scale swings between endScale and
 * startScale.
 */
using System.Collections;
using UnityEngine;

public class LilyController : MonoBehaviour
{
    [SerializeField]
    private Vector3 startScale;
    [SerializeField]
    private Vector3 endScale;

    [SerializeField]
    private float length = 1;
    [SerializeField]
    private float speed = 1;
    private float duration;

    private Vector3 endPos;
    private Vector3 startPos;

    private void Start()
    {
        startPos = transform.localPosition;
        endPos = transform.localPosition;
        endPos.y += length;
        // A random delay in [0, 1] seconds keeps copies of this object from moving in step.
        duration = Random.Range(0, 1f);
        StartCoroutine(LerpUp());
    }

    private IEnumerator LerpUp()
    {
        yield return new WaitForSeconds(duration);
        float progress = 0;
        while (true)
        {
            progress = 0;
            while (progress <= 1)
            {
                // The two halves mirror each other. Scale is endScale at progress 0 and 1 and the
                // midpoint at 0.5, and progress 0.4 and 0.6 both give 60% endScale and 40%
                // startScale.
                if (progress > 0.5f)
                {
                    transform.localScale = Vector3.Lerp(startScale, endScale, progress);
                }
                else
                {
                    transform.localScale = Vector3.Lerp(endScale, startScale, progress);
                }
                transform.localPosition = Vector3.Lerp(startPos, endPos, progress);
                progress += Time.deltaTime * speed;
                yield return null;
            }
            // Progress overshoots 1 before the loop exits, so the scale is set to exactly endScale
            // here.
            transform.localScale = endScale;
            progress = 0;
            while (progress <= 1)
            {
                if (progress > 0.5f)
                {
                    transform.localScale = Vector3.Lerp(startScale, endScale, progress);
                }
                else
                {
                    transform.localScale = Vector3.Lerp(endScale, startScale, progress);
                }
                transform.localPosition = Vector3.Lerp(endPos, startPos, progress);
                progress += Time.deltaTime * speed;
                yield return null;
            }
            transform.localScale = startScale;
        }
    }
}
