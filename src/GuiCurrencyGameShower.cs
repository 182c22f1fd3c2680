/*
 * Shows the currency balance and animates it: a coroutine scales the balance text up while fading
 * the canvas in, refreshes the number, scales back down, then fades the whole group out.
 * StartAnimation restarts that sequence from whatever scale and alpha are current, and
 * StopAnimation cancels it and leaves the text at normal size and fully visible. The anchor icon's
 * world position is cached every frame for other code to read through AnchorPosition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuiCurrencyGameShower : GuiBase {
    [SerializeField]
    private Text balanceText;
    [SerializeField]
    private RectTransform anchorIconTransform;
    private CanvasGroup canvasGroup;
    private Vector3 anchorPos;

    private const float timeOfAnimation = 0.3f;
    private const float maxScaleIncrement = 1.2f;
    private const float minScaleIncrement = 1f;

    public CanvasGroup Canvas {
        get {
            // Falls back to looking up the component when Awake has not yet cached it.
            return canvasGroup ?? GetComponent<CanvasGroup>();
        }
    }

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override void Start() {
        base.Start();
        UpdateBalance();
    }

    public void UpdateBalance() {
        balanceText.text = GameController.Instance.CurrentAmountOfCurrency.ToString();
    }

    void Update() {
        // Copies the position only when it has changed, so AnchorPosition holds the icon's
        // position from the latest frame.
        if (!anchorPos.Equals(anchorIconTransform.position)) {
            anchorPos = anchorIconTransform.position;
        }
    }

    public void SetAlpha(float alpha) {
        Canvas.alpha = alpha;
    }

    public Vector3 AnchorPosition {
        get {
            return anchorPos;
        }
    }

    public void StartAnimation() {
        // Cancels any running sequence first, so two sequences never drive the scale and alpha at
        // once.
        StopAllCoroutines();
        StartCoroutine(SetUpAnimation());
    }

    public void StopAnimation() {
        UpdateBalance();
        StopAllCoroutines();
        balanceText.transform.localScale = new Vector3(minScaleIncrement, minScaleIncrement, minScaleIncrement);
        SetAlpha(1f);
    }

    IEnumerator SetUpAnimation() {
        float timer = 0f;
        while (timer < timeOfAnimation) {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0f, timeOfAnimation);
            // Each frame lerps from the current scale toward 1.2 with t = timer / 0.3, so halfway
            // (timer 0.15) t is 0.5, and once the clamped timer reaches 0.3, t is 1 and the scale
            // lands exactly on 1.2.
            balanceText.transform.localScale = Vector3.Lerp(balanceText.transform.localScale, new Vector3(maxScaleIncrement, maxScaleIncrement, maxScaleIncrement), timer / timeOfAnimation);
            Canvas.alpha = Mathf.Lerp(Canvas.alpha, 1f, timer / timeOfAnimation);
        }
        // The new balance appears at the peak of the pulse, between growing and shrinking.
        UpdateBalance();
        timer = 0f;
        while (timer < timeOfAnimation) {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0f, timeOfAnimation);
            balanceText.transform.localScale = Vector3.Lerp(balanceText.transform.localScale, new Vector3(minScaleIncrement, minScaleIncrement, minScaleIncrement), timer / timeOfAnimation);
        }
        timer = 0f;
        while (timer < timeOfAnimation) {
            yield return null;
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0f, timeOfAnimation);
            SetAlpha(1f - (timer / timeOfAnimation));
        }
        // Forces alpha fully to zero once the fade loop ends.
        SetAlpha(0f);
    }
}
