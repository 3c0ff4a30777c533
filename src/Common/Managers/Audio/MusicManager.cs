/*
 * Wraps the music AudioSource on the same object; Init caches it, and the play calls go through
 * the cached reference.
 */
using UnityEngine;

namespace Common.Managers.Audio
{
    /// <summary>
    /// RequireComponent makes Unity add an AudioSource when this manager is added.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicManager : Manager
    {
        AudioSource audioSource;

        public override void Init()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public bool IsPlaying()
        {
            return audioSource.isPlaying;
        }

        public void Play()
        {
            audioSource.Play();
        }
    }
}
