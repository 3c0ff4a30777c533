/*
 * Keeps a stack of states on the managers object and starts and ends them as they are pushed and
 * popped.
 */
using System.Collections.Generic;
using Common.Managers.States;

namespace Common.Managers
{
    /// <summary>
    /// A stack of states; a state is the component of its type on this object, added when missing.
    /// </summary>
    public class StateMachineManager : Manager
    {
        List<State> states = new List<State>();

        public override void Init()
        {
        }

        public void SetState<T>(StartParameter startParameter = null) where T : State
        {
            // Pops until the stack is empty, so every state is ended from the top down before the
            // new one starts.
            while (states.Count > 0)
            {
                PopState();
            }
            PushState<T>(startParameter);
        }

        public void PushState<T>(StartParameter startParameter = null) where T : State
        {
            // Reuses the component already on this object, so a type is a single instance even if
            // pushed twice.
            T state = GetComponent<T>();
            if (state == null)
            {
                state = gameObject.AddComponent<T>();
            }
            // The state is stacked before it starts, so it is already on the stack while
            // StartState runs.
            states.Add(state);
            state.StartState(startParameter);
        }

        public void PopState()
        {
            // Expects a non-empty stack; the top entry is removed before EndState runs.
            State state = states[states.Count - 1];
            states.RemoveAt(states.Count - 1);
            state.EndState();
        }
    }
}
