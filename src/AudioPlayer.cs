using UnityEngine;

/// <summary>
/// Sound play script to reproduce the sound on the GameManager
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Static so any script can play sounds; the AudioPlayer that wakes last supplies the source.
    /// </summary>
    static AudioSource audioplayer;

    void Awake()
    {
        audioplayer = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Play different kinds of sound as one-shots.
    /// </summary>
    /// <param name="clip"></param>
    public static void PlaySound(AudioClip clip)
    {
        // Calls made before any AudioPlayer has woken find no source.
        audioplayer.PlayOneShot(clip);
    }

    /// <summary>
    /// So we can modify the structure of the audio player on the fly
    /// </summary>
    /// <returns></returns>
    public static AudioSource GetAudioSource()
    {
        return audioplayer;
    }
}
