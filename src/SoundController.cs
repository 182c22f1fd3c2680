using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the one-shot sounds, indexed by AdditionalSoundEnum, and the looping police siren, which
/// stops in any frame nobody asked for it.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;

    [SerializeField]
    private AudioSource[] additionalSounds;
    [SerializeField]
    private AudioSource policeSound;

    private bool isPoliceSoundCalled;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayAdditionalSound(AdditionalSoundEnum sound, float delay = 0)
    {
        if (delay > 0)
            StartCoroutine(PlayAfterDelay(additionalSounds[(int)sound], delay));
        else
            additionalSounds[(int)sound].Play();
    }

    private IEnumerator PlayAfterDelay(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        source.Play();
    }

    public void PlayPoliceSound(float volume)
    {
        policeSound.volume = Mathf.Clamp(volume, 0f, 1f);
        if (!policeSound.isPlaying)
            policeSound.Play();
        isPoliceSoundCalled = true;
    }

    private void LateUpdate()
    {
        if (!isPoliceSoundCalled && policeSound.isPlaying)
            policeSound.Stop();
        isPoliceSoundCalled = false;
    }
}
