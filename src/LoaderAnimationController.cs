/*
 * Runs the loading screen. It starts loading scene index 1 asynchronously while a coroutine turns
 * a wheel back and forth forever. Activation of the loaded scene is held for three seconds. The
 * wait text fades in after the first big turn, only once while the static showOnce stays set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderAnimationController : MonoBehaviour
{
    [SerializeField]
    private GameObject bg;

    [Header ("Logo")]
    [SerializeField]
    private CanvasGroup logoText;
    [SerializeField]
    private Vector3 startPos;
    private Vector3 endPos;
    [SerializeField]
    private float logoAlphaDuration = 0.5f;

    [Header ("Wheel")]
    [SerializeField]
    private Transform wheel;
    [SerializeField]
    private float scaleDuration = 0.15f;
    [SerializeField]
    private float bigRotationDuration = 0.8f;
    [SerializeField]
    private float smallRotationDuration = 0.8f;
    [SerializeField]
    private float bigRotation = 180;
    [SerializeField]
    private float smallRotation = 30;

    [Header ("WaitText")]
    [SerializeField]
    private CanvasGroup waitText;
    [SerializeField]
    private float waitAlphaDuration = 0.5f;

    private AsyncOperation loadOperation;
    private static bool showOnce;

    private void Start()
    {
        endPos = logoText.transform.localPosition;
        bg.SetActive(true);
        StartCoroutine(LoadLevel());
        StartCoroutine(Animate());
    }

    private IEnumerator LoadLevel()
    {
        loadOperation = SceneManager.LoadSceneAsync(1);
        // With activation disabled, Unity finishes loading but does not switch scenes until the
        // flag is set, so the loader shows for at least three seconds.
        loadOperation.allowSceneActivation = false;
        yield return new WaitForSeconds(3);
        loadOperation.allowSceneActivation = true;
    }

    private IEnumerator Animate()
    {
        waitText.alpha = 0;
        float timer = 0;
        // Waits logoAlphaDuration (0.5 s by default) before the wheel starts moving.
        while (timer < logoAlphaDuration)
        {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0, logoAlphaDuration);
        }

        timer = 0;

        while (true)
        {
            timer = 0;
            // Each cycle starts from the wheel's current angles. With the defaults, z changes by
            // -180 and then by +30, a net -150 per cycle.
            Vector3 startAngles = wheel.localEulerAngles;
            Vector3 endAngles = wheel.localEulerAngles;
            endAngles.z -= bigRotation;
            while (timer < bigRotationDuration)
            {
                yield return null;
                timer += Time.deltaTime;
                timer = Mathf.Clamp(timer, 0, bigRotationDuration);
                // Clamping timer to the duration makes the final frame land exactly on endAngles,
                // where t is 1.
                wheel.eulerAngles = Vector3.Lerp(startAngles, endAngles, timer / bigRotationDuration);
            }
            ShowWaitText();
            timer = 0;
            startAngles = wheel.localEulerAngles;
            endAngles = wheel.localEulerAngles;
            endAngles.z += smallRotation;
            while (timer < smallRotationDuration)
            {
                yield return null;
                timer += Time.deltaTime;
                timer = Mathf.Clamp(timer, 0, smallRotationDuration);
                wheel.eulerAngles = Vector3.Lerp(startAngles, endAngles, timer / smallRotationDuration);
            }
        }
    }

    private void ShowWaitText()
    {
        // showOnce is static, so it survives scene loads and the fade runs only the first time any
        // instance gets here.
        if (!showOnce)
        {
            showOnce = true;
            StartCoroutine(WaitText());
        }
    }

    private IEnumerator WaitText()
    {
        float timer = 0;
        while (timer < waitAlphaDuration)
        {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0, waitAlphaDuration);
            // Alpha rises linearly from 0 to 1 over waitAlphaDuration.
            waitText.alpha = timer / waitAlphaDuration;
        }
    }
}
