/*
 * Drives the in-game HUD. It shows the points each frame and opens the police dialog on its event.
 * It also spawns anchor icons at a world position and flies them to the balance display. Anchors
 * come from pooledAnchors: GetAnchor reactivates an inactive one or instantiates and appends a new
 * one, and each anchor deactivates itself after its flight. A finished flight starts the balance
 * animation. On game end, StopAll returns every anchor and stops that animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CustomTools.Extensions.Core.Array;

public class GuiGameScreen : GuiBase {
    [SerializeField]
    private Text pointsAmountText;
    [SerializeField]
    private GuiStartLine guiStartLine;
    [SerializeField]
    private GuiPoliceDialog guiPoliceDialog;
    [SerializeField]
    private GuiFlyingAnchor anchorUI;
    [SerializeField]
    private GuiCurrencyGameShower balanceText;
    [SerializeField]
    private RectTransform endPos;

    /// <summary>
    /// The pool only grows. Inactive entries are the ones free for reuse.
    /// </summary>
    private GuiFlyingAnchor[] pooledAnchors = new GuiFlyingAnchor[0];

    private const float timeOfAnimation = 0.3f;
    private const float maxScaleIncrement = 1.2f;
    private const float minScaleIncrement = 1f;

	private Vector3 cashedTransformUp;
	private float cashedOffset;

	private void Awake () {
		// Static events are subscribed here and removed in OnDestroy.
		GameController.OnPoliceDialog += ShowPoliceDialog;
		PlayerController.OnGetAnchorPos += SpawnAnchor;
		balanceText.UpdateBalance ();
		balanceText.SetAlpha (0);
		GameController.Instance.GameEnd.AddListener (StopAll);
	}

	private void OnDestroy () {
		GameController.OnPoliceDialog -= ShowPoliceDialog;
		PlayerController.OnGetAnchorPos -= SpawnAnchor;
	}

	private void StopAll () {
		for (int i = 0; i < pooledAnchors.Length; i++) {
			// Returning an anchor that is still flying raises its OnFlyEnd, which can start the
			// balance animation. StopAnimation runs after this loop, so it cancels any animation
			// started here.
			pooledAnchors [i].ReturnToPool ();
		}

		balanceText.UpdateBalance ();
		balanceText.StopAnimation ();
		balanceText.SetAlpha (0);
	}

	public override void SetActive (bool status, float delay = 0) {
		base.SetActive (status, delay);
		if (status) {
			StartCoroutine (WaitAndStartAnimation (delay));
		}
	}

	private IEnumerator WaitAndStartAnimation (float delay) {
		yield return new WaitForSeconds(delay);
		// The start line gets TimeBeforeStart minus the delay already waited. For example, with
		// TimeBeforeStart 3 and delay 1 it waits 1 s and then passes 2.
		guiStartLine.StartAnimationWithDelay (gameController.TimeBeforeStart - delay);
	}

	public void SetUpStartlineText (bool isContinue) {
		guiStartLine.SetStartText (isContinue);
	}

	private void Update () {
        // Points are rounded to the nearest whole number each frame.
        pointsAmountText.text = Mathf.RoundToInt(gameController.CurrentAmountOfPoints).ToString();
    }

    private void ShowPoliceDialog () {
        guiPoliceDialog.SetActive(true);
    }

	private void SpawnAnchor (Vector3 pos) {
		balanceText.StopAnimation ();

		GuiFlyingAnchor anchor = GetAnchor ();
		// Passing false keeps the prefab's local values under this screen. Init then sets the
		// actual position.
		anchor.transform.SetParent (transform, false);
		// The world position is converted to a screen point because the anchor lives in the UI.
		// Init then drops z.
		anchor.Init (Camera.main.WorldToScreenPoint (pos), balanceText.AnchorPosition);
		// Removing the handler before adding it keeps exactly one subscription on an anchor that
		// is reused from the pool.
		anchor.OnFlyEnd -= BalanceTextAnimation;
		anchor.OnFlyEnd += BalanceTextAnimation;
	}

	private GuiFlyingAnchor GetAnchor () {
		for (int i = 0; i < pooledAnchors.Length; i++) {
			if (!pooledAnchors [i].gameObject.activeSelf) {
				pooledAnchors [i].gameObject.SetActive (true);
				return pooledAnchors [i];
			}
		}

		GuiFlyingAnchor anchor = Instantiate (anchorUI);
		ArrayExtensions.Add (ref pooledAnchors, anchor);
		anchor.gameObject.SetActive (true);

		return anchor;
	}

	private void BalanceTextAnimation (GuiFlyingAnchor anchor) {
		// The handler unsubscribes itself, so it runs once per flight.
		anchor.OnFlyEnd -= BalanceTextAnimation;
		balanceText.StartAnimation ();
	}
}
