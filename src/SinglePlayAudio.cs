/*
 * Plays its clip on the shared audio source only when that source is idle.
 */
using UnityEngine;

public class SinglePlayAudio : MonoBehaviour
{
    public AudioClip m_AudioClip;

    public void PlaySound()
    {
        if (!AudioPlayer.GetAudioSource().isPlaying)
            AudioPlayer.PlaySound(m_AudioClip);
    }
}
