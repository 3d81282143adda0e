/*
 * Enumerates the sound identifiers that callers pass to the audio manager's Play.
 */
using UnityEngine;

public class AudioClips
{
    public enum clip
    {
        Shoot1,
        Shoot2,
        Shoot3,
        Hit,
        Move,
        Coins,
        Click,
        Land,
        Merge
    }
}
