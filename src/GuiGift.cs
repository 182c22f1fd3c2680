/*
 * Controls a gift button with a cooldown. Update switches between the ready text and an mm:ss
 * countdown. When a gift is ready, TryToGetPresent schedules the next one with a growing wait,
 * opens the gift screen in place of the loose screen and slides the button out. On each enable the
 * button is placed one width to the right and slides in after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GuiGift : MonoBehaviour {

	[SerializeField]
	private RectTransform giftButton;
	private Vector2 startLocalPosition;
	
	[SerializeField]
	private Text giftText;
	[SerializeField]
	private Text timeText;

	[SerializeField]
	private GuiLooseScreen guiLooseScreen;
	[SerializeField]
	private GuiGiftScreen guiGiftScreen;

	private const float timeForNextPresent = 120f;
	private const float startIncrementor = 1f;
	private const float incrementorStep = 0.5f;


	/// <summary>
	/// The default of 0 means a gift is ready as soon as the scene runs, because Time.time is never
	/// negative.
	/// </summary>
	private float nextTimeGiftAvailable;
	private bool isLocalPositionWasSetUp = false;

	private const float animationTime = 1.5f;

	private float currentIncrementor = startIncrementor;

	private void UpdateTimeToNextGift () {
		// The first claim waits 120 s (×1), the next 180 s (×1.5), then 240 s, because the
		// incrementor grows by 0.5 per claim.
		nextTimeGiftAvailable = Time.time + timeForNextPresent * currentIncrementor;
		currentIncrementor += incrementorStep;
	}

	private bool IsGiftReady () {
		return Time.time >= nextTimeGiftAvailable; 
	}

	private void Start () {
		startLocalPosition = giftButton.localPosition;
		isLocalPositionWasSetUp = true;
		StartButtonAnimation ();
	}

	private void Update () {
		if (IsGiftReady()) {
			giftText.gameObject.SetActive (true);
			timeText.gameObject.SetActive (false);
		} else {
			giftText.gameObject.SetActive (false);
			timeText.gameObject.SetActive (true);
			timeText.text = GetTimeToNextPresent ();
		}
	}

	private string GetTimeToNextPresent () {
		// The fractional part is truncated. For example, 125.7 s left becomes 125, giving minutes
		// 2 and seconds 5, shown as "02:05".
		int timeDifference = (int)(nextTimeGiftAvailable - Time.time);

		int minutes = (int)System.Math.Floor(timeDifference / 60f);
		int seconds = (int)System.Math.Ceiling (timeDifference - (minutes * 60f));

		StringBuilder sb = new StringBuilder();
		// Single digits get a leading zero, and larger minute counts are appended as they are.
		if (minutes <= 9) {
			sb.Append ("0"+minutes);
		} else {
			sb.Append (minutes);
		}

		sb.Append (":");

		if (seconds <= 9) {
			sb.Append ("0"+seconds);
		} else {
			sb.Append (seconds);
		}

		return sb.ToString();
	}

	private void OnEnable () {
		// On the first enable, OnEnable runs before Start. The flag stops the animation from using
		// startLocalPosition before Start has recorded it, and Start launches that first animation
		// itself.
		if (isLocalPositionWasSetUp) {
			StartButtonAnimation();
		}
	}

	private void ResetPosition () {
		// The off position is the start position shifted right by one button width.
		giftButton.localPosition = startLocalPosition + new Vector2 (giftButton.rect.width, 0f);
	}

	private void StartButtonAnimation () {
		ResetPosition ();
		StartCoroutine (ButtonAnimation (false));
	}

	private IEnumerator ButtonAnimation (bool isReversed) {
		yield return new WaitForSeconds (0.5f);

		float timer = 0f;
		while (timer < animationTime) {
			yield return null;
			timer += Time.deltaTime;
			timer = Mathf.Clamp (timer, 0f, animationTime);
			// Lerping from the current position with factor timer/animationTime lands exactly on
			// the target when timer reaches 1.5 s. Reversed slides out to the off position,
			// otherwise the button slides back in.
			giftButton.localPosition = isReversed ? Vector2.Lerp(giftButton.localPosition, startLocalPosition + new Vector2(giftButton.rect.width,0f), timer/animationTime) : Vector2.Lerp(giftButton.localPosition, startLocalPosition, timer/animationTime);
		}
	}

	public void TryToGetPresent () {
		if (IsGiftReady ()) {
			UpdateTimeToNextGift();
			guiLooseScreen.OpenOtherScreenAndCloseThis(guiGiftScreen);
			StartCoroutine (ButtonAnimation (true));	
		}
	}

	private void OnDisable () {
		ResetPosition ();
	}
}
