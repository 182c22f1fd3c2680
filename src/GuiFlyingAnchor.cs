/*
 * Animates a UI anchor icon from a start screen point toward a target point. Init places the icon
 * and sets isFlying. Each Update then eases the object and its image toward the target, and starts
 * fading the image once it is within 3 units. At 0.5 units it calls ReturnToPool, which resets
 * position and colour, raises OnFlyEnd and deactivates the object so a pool can hand it out again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomTools.Extensions.Core.Action;

public class GuiFlyingAnchor : MonoBehaviour {

	[SerializeField]
	private float speed;
	[SerializeField]
	private Image anchorTransform;
	private RectTransform rectTransform;

	private Vector3 endPos;
	private bool isFlying;

	private Color endColor;
	private Color startColor;

	[SerializeField]
	private float colorDuration = 5;
	private float dur;

	// Called when flying is ended
	public event Action<GuiFlyingAnchor> OnFlyEnd;

	private void Start () {
		rectTransform = GetComponent<RectTransform>();

		// startColor is kept so ReturnToPool can restore the original colour. endColor is the same
		// colour with alpha set to 0, which is the target of the fade.
		startColor = anchorTransform.color;
		endColor = startColor;
		endColor.a = 0;
	}

	// Flying to the target
	public void Init (Vector3 start, Vector3 end) {
		start.z = 0;
		transform.position = start;
		endPos = end;
		Fly ();
	}

	// Starting animation of flying
	private void Fly () {
		isFlying = true;
	}

	// Flying and moving
	private void Update () {
		if (isFlying) {
			// Lerping by speed * deltaTime covers that fraction of the remaining distance each
			// frame, so the icon slows near the target and never quite reaches it. The 0.5-unit
			// check below ends the flight instead.
			transform.position = Vector2.Lerp (transform.position, endPos, speed * Time.deltaTime);

            // The image moves only horizontally toward the target x and keeps its own y.
            anchorTransform.rectTransform.position = Vector3.Lerp(anchorTransform.rectTransform.position, new Vector3(endPos.x, anchorTransform.rectTransform.position.y,  0), speed * Time.deltaTime);

            if (Vector2.Distance (transform.position, endPos)<=3){
				dur += Time.deltaTime;
				// dur is capped at 1, so with colorDuration at 5 the fade factor per frame never
				// exceeds 0.2.
				dur = Mathf.Min (dur, 1f);
				anchorTransform.color = Color.Lerp(anchorTransform.color, endColor, dur / colorDuration);
			}

			if (Vector2.Distance (transform.position, endPos)<=.5f) {
				isFlying = false;
				ReturnToPool ();
			}
		}
	}

	public void ReturnToPool () {
		transform.position = Vector3.zero;
		dur = 0;
		anchorTransform.color = startColor;
		anchorTransform.rectTransform.position = Vector2.zero;

		// OnFlyEnd is raised while the object is still active, before SetActive(false).
		OnFlyEnd.SafeInvoke (this);

		gameObject.SetActive (false);
	}

}
