using UnityEngine;

namespace Gameplay.Player
{
    /// <summary>
    /// The on-screen stick: its base where the touch began, its knob moved by the finger.
    /// </summary>
    public class AnalogController : MonoBehaviour
    {
        public Transform knob;

        public void SetPosition(Vector2 position)
        {
            transform.position = position;
        }

        public void SetFingerOffset(Vector2 offset)
        {
            knob.localPosition = offset;
        }
    }
}
