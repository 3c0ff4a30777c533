using System;
using UnityEngine;

namespace Common.Managers.Audio
{
    [Serializable]
    public class Sound
    {
        public AudioClip clip;

        /// <summary>
        /// Plays the clip where the transform is, or at the origin without one.
        /// </summary>
        public void Play(Transform at = null)
        {
            if (clip != null)
            {
                AudioSource.PlayClipAtPoint(clip, at != null ? at.position : Vector3.zero);
            }
        }
    }
}
