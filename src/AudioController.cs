/*
 * Plays the level's item, ring and death clips through the AudioSource on the same object.
 * Instance and that source are taken only in Start, so both are unset until this object's first
 * frame has run.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private static AudioController instance;
    public AudioClip itemClip;
    public AudioClip circleClip;
    public AudioClip dieClip;
    private AudioSource audioSource;

    public static AudioController Instance
    {
        get { return instance; }
    }

    void Start()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void ItemSound()
    {
        audioSource.PlayOneShot(itemClip);
    }

    public void CircleSound()
    {
        audioSource.PlayOneShot(circleClip);
    }

    public void PlayerDieSound()
    {
        audioSource.PlayOneShot(dieClip);
    }
}
