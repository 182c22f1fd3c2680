/*
 * Shows and hides the player's shield by scaling this object between zero and its authored x
 * scale. Raising it sets IsCoveredByShield at once and grows it over 0.15 seconds, then starts the
 * idle particles. Lowering it shows a red outline for one second, then shrinks it, and only then
 * clears IsCoveredByShield, so the shield still counts as up during that second. Keys 1 and 2 also
 * raise and lower it.
 */
using System.Collections;
using UnityEngine;

public class PlayerShield : MonoBehaviour
{ 
    [SerializeField] private ParticleSystem shieldIdleAnimation;
	[SerializeField] private ParticleSystem shieldRedOutlineAnimation;

	private const float subsidesTime = 1f;
    private const float scaleAnimationTime = 0.15f;

    private float scaleFactor;

    private bool isShieldSubsides;
    public bool IsCoveredByShield { get; private set; }


    private void Awake()
    {
        // The authored x scale is captured before the scale is zeroed, so it becomes the full-size
        // target.
        scaleFactor = transform.localScale.x;

        transform.localScale = new Vector3();

        IsCoveredByShield = false;

        isShieldSubsides = false;
        shieldIdleAnimation.gameObject.SetActive(false);
        shieldRedOutlineAnimation.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetShieldStatus(true);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetShieldStatus(false);
        }
    }

    public void SetShieldStatus(bool status)
    {
        // A raise request during the fade is ignored because IsCoveredByShield is still true, and
        // isShieldSubsides blocks a second fade from starting.
        if (IsCoveredByShield != status)
        {
            if (status)
            {
                StartCoroutine(ScaleAnimation(true));
                IsCoveredByShield = true;
            }
            else
            {
                if (!isShieldSubsides)
                {
                    StartCoroutine(SubsidesCoroutine());
                }
            }
        }
    }

    private IEnumerator SubsidesCoroutine()
    {
        isShieldSubsides = true;
        shieldIdleAnimation.gameObject.SetActive(false);
        shieldRedOutlineAnimation.gameObject.SetActive(true);
        yield return new WaitForSeconds(subsidesTime);
        shieldRedOutlineAnimation.gameObject.SetActive(false);
        StartCoroutine(ScaleAnimation(false));
        isShieldSubsides = false;
        IsCoveredByShield = false;
    }

    private IEnumerator ScaleAnimation(bool isIncreasing)
    {
        float timer = 0;

        while (timer < scaleAnimationTime)
        {
            timer += Time.deltaTime;
            timer = Mathf.Clamp(timer, 0, scaleAnimationTime);
            yield return null;
            // Scale is applied after the yield, so the last step reaches the full value; for
            // example, timer 0.075 of 0.15 gives half of scaleFactor.
            var scale = timer / scaleAnimationTime * scaleFactor;
            if (!isIncreasing)
            {
                scale = scaleFactor - scale;
            }

            transform.localScale = new Vector3(scale, scale, scale);
        }

        if (isIncreasing)
        {
            shieldIdleAnimation.gameObject.SetActive(true);
        }
        
    }
}
