/*
 * States mark themselves active through the component's enabled flag: on when started, off when
 * ended.
 */
using UnityEngine;

namespace Common.Managers.States
{
    public class StartParameter
    {
    }

    public class State : MonoBehaviour
    {
        public virtual void StartState(StartParameter startParameter)
        {
            enabled = true;
        }

        public virtual void EndState()
        {
            enabled = false;
        }
    }
}
