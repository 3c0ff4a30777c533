// Stand-in for Unity's Animator: bool, int and trigger parameters and a tiny state machine in place of
// an animator controller asset; only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct AnimatorStateInfo
{
    internal string m_Name;

    public bool IsName(string name) => m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
}

public abstract class StateMachineBehaviour : Object
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

// The states and transitions, shared by an animator and its clones like a controller asset.
internal sealed class AnimatorSetup : Object
{
    internal readonly List<(string name, StateMachineBehaviour[] behaviours)> states = new List<(string, StateMachineBehaviour[])>();
    internal readonly List<Animator.Transition> transitions = new List<Animator.Transition>();

    internal int IndexOf(string state)
    {
        int index = states.FindIndex(s => s.name == state);
        if (index < 0)
            throw new ArgumentException("Animator has no state '" + state + "'");
        return index;
    }
}

public class Animator : Behaviour
{
    [SerializeField] AnimatorSetup m_Setup;
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    readonly Dictionary<string, int> ints = new Dictionary<string, int>();
    readonly HashSet<string> triggers = new HashSet<string>();
    int current = -1;
    float timeInState;

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) ? value : triggers.Contains(name);
    public void SetInteger(string name, int value) => ints[name] = value;
    public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;
    public void SetTrigger(string name) => triggers.Add(name);
    public void ResetTrigger(string name) => triggers.Remove(name);

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
        if (m_Setup == null || m_Setup.states.Count == 0)
            return default;
        return Info(current < 0 ? 0 : current);
    }

    AnimatorStateInfo Info(int state) => new AnimatorStateInfo { m_Name = m_Setup.states[state].name };

    // Stand-in setup API (not Unity's): a named state; the first added is the default one.
    public void AddState(string name, params StateMachineBehaviour[] behaviours)
    {
        m_Setup ??= new AnimatorSetup();
        m_Setup.states.Add((name, behaviours ?? new StateMachineBehaviour[0]));
    }

    // Stand-in setup API (not Unity's): a transition from a state, or from any state when from is
    // null, to a state. Transitions are tried in the order added, those from any state first.
    public Transition AddTransition(string from, string to)
    {
        m_Setup ??= new AnimatorSetup();
        Transition transition = new Transition { from = from == null ? -1 : m_Setup.IndexOf(from), to = m_Setup.IndexOf(to) };
        m_Setup.transitions.Add(transition);
        return transition;
    }

    // Stand-in setup API (not Unity's): all conditions must hold, and the exit time, if any, have passed.
    public sealed class Transition
    {
        internal int from;
        internal int to;
        internal float exitTime = -1f;
        internal readonly List<Func<Animator, bool>> conditions = new List<Func<Animator, bool>>();
        internal readonly List<string> usedTriggers = new List<string>();

        internal Transition()
        {
        }

        public Transition IfBool(string name, bool value)
        {
            conditions.Add(a => a.GetBool(name) == value);
            return this;
        }

        public Transition IfInt(string name, int value)
        {
            conditions.Add(a => a.GetInteger(name) == value);
            return this;
        }

        public Transition IfTrigger(string name)
        {
            conditions.Add(a => a.triggers.Contains(name));
            usedTriggers.Add(name);
            return this;
        }

        // Seconds spent in the source state.
        public Transition After(float seconds)
        {
            exitTime = seconds;
            return this;
        }

        internal bool Ready(Animator a)
        {
            return (exitTime < 0f || a.timeInState >= exitTime - 1e-4f) && conditions.TrueForAll(c => c(a));
        }
    }

    // One frame of the state machine: at most one transition.
    internal void Tick(float deltaTime)
    {
        if (m_Setup == null || m_Setup.states.Count == 0)
            return;
        if (current < 0)
        {
            current = 0;
            timeInState = 0f;
            CallBehaviours(0, true);
        }
        timeInState += deltaTime;
        Transition fire = m_Setup.transitions.Find(t => t.from < 0 && t.to != current && t.Ready(this))
            ?? m_Setup.transitions.Find(t => t.from == current && t.Ready(this));
        if (fire == null)
            return;
        foreach (string trigger in fire.usedTriggers)
            triggers.Remove(trigger);
        CallBehaviours(current, false);
        current = fire.to;
        timeInState = 0f;
        CallBehaviours(current, true);
    }

    void CallBehaviours(int state, bool enter)
    {
        AnimatorStateInfo info = Info(state);
        foreach (StateMachineBehaviour b in m_Setup.states[state].behaviours)
        {
            if (enter)
                b.OnStateEnter(this, info, 0);
            else
                b.OnStateExit(this, info, 0);
        }
    }
}
