/*
 * Runs the gift-opening screen. Showing it resets buttons and texts, then flies the present in
 * after 0.5 s. OpenPresent plays a timed sequence that picks the reward partway through. The
 * reward is a boat when a random roll is at or below a chance stored in PlayerPrefs, and anchors
 * otherwise. That chance drops to 0 after a boat and grows by 7.5 after each miss. A second
 * PlayerPrefs flag records whether the firstFreeBoat boat was granted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using MoreMountains.NiceVibrations;

public class GuiGiftScreen : GuiBase {
	
	[SerializeField]
	private GameObject present;
	[SerializeField]
	private Animator presentAnimator;
	[SerializeField]
	private Animator openButtonAnimator;
	[SerializeField]
	private Animator thanksButtonAnimator;
	[SerializeField]
	private Animator textAnimator;
	[SerializeField]
	private Animator rewardPanelAnimator;
	[SerializeField]
	private Image boatPresent;
	[SerializeField]
	private GameObject anchorsPresentPanel;
	[SerializeField]
	private Text textPresent;
	[SerializeField]
	private ParticleSystem confetti;

	[SerializeField]
	private GuiLooseScreen guiLooseScreen;
	[SerializeField]
	private GuiStoreScreen guiStoreScreen;
	[SerializeField]
	private GuiGiftScreen guiGiftScreen;

	[SerializeField]
	private GameObject openUrPresentText;
	[SerializeField]
	private GameObject congratulationsText;
	[SerializeField]
	private GameObject boatsButton;


	/// <summary>
	/// These flags ignore repeated taps within one showing. ResetAnimation clears them for the next
	/// one.
	/// </summary>
	private bool isPresentOpened;
	private bool isThanksClicked;

	private const float animationTime = 2f;

	/// <summary>
	/// Counts boats granted since this object was created. The running count is sent to analytics.
	/// </summary>
	private int giftForOneSession;

	private const int anchorsMin = 20;
	private const int anchorsStep = 5;
	private const int anchorsMax = 60;

	private const int firstFreeBoat = 29;

	private const float chanceIncreasedEverySession = 7.5f;

	private const string currentChanceToGetBoatKey = "CurrentChanceToGetBoat";

	private const string isFirstBoatWasGiftedKey = "isFirstBoatWasGifted";

	public bool IsFirstBoatWasGifted {
		// GetInt returns 0 for a missing key, so this reads false until the first boat is granted
		// here.
		get { return PlayerPrefs.GetInt(isFirstBoatWasGiftedKey) == 1;}
		private set { PlayerPrefs.SetInt (isFirstBoatWasGiftedKey, value ? 1 : 0);}
	}

	public float CurrentChanceToGetBoat {
		// The default is 100. Float Random.Range(0, 100) can return at most 100, so the first roll
		// is always lucky.
		get {return PlayerPrefs.GetFloat (currentChanceToGetBoatKey, 100f);}
		private set {PlayerPrefs.SetFloat (currentChanceToGetBoatKey, value);}
	}

	public override void SetActive (bool status, float delay = 0) {
		base.SetActive (status, delay);
		if (status) {
			ResetAnimation ();
			StartCoroutine (SetPresentScreenAfterDelay ());
		}
	}

	// Waiting until the Loose Screen is opened
	private IEnumerator SetPresentScreenAfterDelay () {
		yield return new WaitForSeconds (0.5f);
		present.SetActive (true);
		FlyPresent ();
	}
	
	// Reseting animation for open another round
	private void ResetAnimation () {
		isPresentOpened = false;
		isThanksClicked = false;

		openButtonAnimator.SetTrigger ("ResetToTop");
		thanksButtonAnimator.SetTrigger ("ResetToDown");
		
		textAnimator.enabled = false;
		openUrPresentText.SetActive (true);
		congratulationsText.SetActive (false);
		anchorsPresentPanel.SetActive (false);
		boatPresent.gameObject.SetActive (false);
		boatsButton.SetActive (false);
	}

	// Opening gift and scaling of present, reward a player
	public void OpenPresent() {
        if (!isPresentOpened) {
			StartCoroutine (OpenPresentCoroutine ());
		}
	}

	// Reciving reward, closing current and open loose screen
	public void ThanksButton () {
		if (!isThanksClicked) {
			guiGiftScreen.OpenOtherScreenAndCloseThis (guiLooseScreen);
			isThanksClicked = true;
		}
	}

	public void BoatsButton () {
		if (!isThanksClicked) {
			// This screen is hidden before the loose screen is asked to raise its store click.
			SetActive (false);
			guiLooseScreen.StoreButton_OnClick();
			isThanksClicked = true;
		}
	}

	// Coroutine for scaling, spawning rewards and playing confetti
	private IEnumerator OpenPresentCoroutine () {
		// The flag is set before the first yield, so a second tap during the sequence is ignored.
		isPresentOpened = true;
		presentAnimator.SetTrigger ("OpenPresent");
		openButtonAnimator.SetTrigger ("ButtonDown");
		yield return new WaitForSeconds (0.75f);
		// The reward is chosen 0.75 s in. Confetti, haptic and text follow 0.4 s later, and the
		// buttons about 1 s after that (animationTime - 1), about 2.15 s in total.
		SetUpAndConcumePresent ();
		yield return new WaitForSeconds (0.4f);
		confetti.Play ();
        MMVibrationManager.Haptic (HapticTypes.HeavyImpact);
		textAnimator.enabled = true;
		textAnimator.SetTrigger ("TextChange");
		yield return new WaitForSeconds (animationTime - 1f);
		thanksButtonAnimator.SetTrigger ("ButtonUp");
		rewardPanelAnimator.SetTrigger ("StartRewardAnimation");
	}

	private void SetUpAndConcumePresent () {
        // For example, a stored chance of 30 makes about 30% of rolls lucky. Values over 100
        // always succeed.
        bool isLucky = CurrentChanceToGetBoat >= UnityEngine.Random.Range(0f, 100f);
        // Trying to give a chance for boat
        if (isLucky)
        {
            // is first boat wasnt gifted, give it
            if (!IsFirstBoatWasGifted)
            {
                Boat boat = BoatManager.Instanse.GetBoat(firstFreeBoat);
                // If that boat is missing or already unlocked, the code falls through to a random
                // pick from GetFreeBoats.
                if (boat != null && !boat.IsUnlocked())
                {
                    boat.Unlock();
                    boatPresent.gameObject.SetActive(true);
                    boatPresent.sprite = boat.BoatSprite;
                    boatPresent.rectTransform.sizeDelta = new Vector2(boat.BoatSprite.texture.width, boat.BoatSprite.texture.height);
                    IsFirstBoatWasGifted = true;
                    CurrentChanceToGetBoat = 0f;
                    boatsButton.SetActive(true);
                    AnalyticsManager.Instance.LogGiftGranted(++giftForOneSession);
                    return;
                }
            }

            // if all gifts are free, try to find boat
            List<Boat> boats = new List<Boat>();
            boats.AddRange(BoatManager.Instanse.GetFreeBoats());
            if (boats.Count > 0)
            {
                // Ordering by a random key shuffles the list, so boats[0] is a random pick.
                boats = boats.OrderBy(b => UnityEngine.Random.Range(0f, 100f)).ToList();
                boats[0].Unlock();
                boatPresent.gameObject.SetActive(true);
                boatPresent.sprite = boats[0].BoatSprite;
                boatPresent.rectTransform.sizeDelta = new Vector2(boats[0].BoatSprite.texture.width, boats[0].BoatSprite.texture.height);
                CurrentChanceToGetBoat = 0f;
                boatsButton.SetActive(true);
                AnalyticsManager.Instance.LogGiftGranted(++giftForOneSession);
                return;
            }
        }
        else
        {
            // increasing chance if didnt get the boat
            CurrentChanceToGetBoat += chanceIncreasedEverySession;
        }

        // setting coins and etc.
        anchorsPresentPanel.SetActive(true);
        // Integer Random.Range excludes 9, so the reward is 20 to 60 in steps of 5.
        int reward = anchorsMin + UnityEngine.Random.Range(0, 9) * anchorsStep;
        StartCoroutine(AnchorsAmountCoroutine(reward));
        // The currency is added at once. The coroutine only animates the number shown.
        GameController.Instance.AddCurrency(reward);
    }

	// For shiny effect of reward counter
	private IEnumerator AnchorsAmountCoroutine (int reward) {
		float timer = 0f;
		while (timer < animationTime) {
			timer += Time.deltaTime;
			timer = Mathf.Clamp(timer, 0f, animationTime);
			// For example, a reward of 40 shows +20 at 1 s and ends at exactly +40, because timer
			// is clamped to animationTime.
			textPresent.text = "+" + Mathf.RoundToInt(timer/animationTime * reward);
			yield return null;
		}
	}

	public void FlyPresent () {
		presentAnimator.SetTrigger ("FlyPresent");
	}
}
