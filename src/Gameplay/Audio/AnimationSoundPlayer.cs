/*
 * Plays the AudioClip attached as an animation event's object parameter through the Sound config;
 * events without a clip do nothing.
 */
using UnityEngine;
using Common.Managers.Audio;

namespace Gameplay.Audio
{
public class AnimationSoundPlayer : MonoBehaviour
{
    public Sound soundConfig;

    public void Play(AnimationEvent ev)
    {
        if (ev.objectReferenceParameter != null)
        {
            AudioClip clip = ev.objectReferenceParameter as AudioClip;

            if (clip != null)
            {
                // The clip stays assigned to soundConfig after playing.
                soundConfig.clip = clip;
                soundConfig.Play();
            }
        }
    }
}
}
