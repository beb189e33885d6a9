/*
 * Plays the click clip and the unlock clip once each through one AudioSource; other scripts reach
 * it through the instance that Awake sets.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    private static SoundManger _instance;

    public AudioSource audioSource;
    public AudioClip clickSound;
    public AudioClip unlockSound;

    public static SoundManger instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }

    public void PlayUnLockSound()
    {
        audioSource.PlayOneShot(unlockSound);
    }
}
