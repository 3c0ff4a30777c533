/*
 * Toggles the global audio listener volume as a master mute.
 */
using UnityEngine;
using Common.Managers;

namespace Gameplay.Audio
{
    public class MixersManager : Manager
    {
        public override void Init()
        {
        }

        public void SwapMainMute()
        {
            // Any volume above zero, such as 0.5, goes to 0, and a volume of 0 goes back to full
            // 1.
            AudioListener.volume = AudioListener.volume > 0f ? 0f : 1f;
        }
    }
}
