/*
 * Plays a sound by parsing the track string into an AudioClips.clip value and passing it to the
 * AudioManager.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    AudioManager am;

    public string track;

    void Awake()
    {
        am = GameObject.Find("Managers").GetComponent<AudioManager>();
    }

    void SoundPlay()
    {
        AudioClips.clip clip = (AudioClips.clip)System.Enum.Parse(typeof(AudioClips.clip), track);
        am.Play(clip);
    }
}
