/*
 * Plays a one-shot sound from clips, indexed by the AudioClips.clip value, unless the effect
 * source is disabled.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioSource bgm;
    [SerializeField] AudioSource sfx;
    [SerializeField] AudioClip[] clips;

    public void Play(AudioClips.clip id)
    {
        if (sfx.enabled)
        {
            // The clips array order must match the enum's numeric values.
            sfx.PlayOneShot(clips[(int)id]);
        }
    }
}
