// Stand-in for the Unity engine: a plain animator whose states the host declares (controllers are assets that aren't here).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// States come from the host, and a set trigger jumps straight to the state of that name
    /// instead of feeding transitions; a state with nonzero length falls back to the default state
    /// when its time runs out.
    /// </summary>
    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public float length;
            public StateMachineBehaviour[] behaviours;
            public string[] events;
        }

        List<State> states = new List<State>();
        public string defaultState = "Idle";

        [NonSerialized] string current, pendingPlay;
        [NonSerialized] float stateTime;
        [NonSerialized] readonly List<string> triggers = new List<string>();

        // Host-side: a state, its length in seconds (0 stays until left), its behaviours and the
        // animation-event methods it calls on the object when entered.
        public void AddState(string name, float length, StateMachineBehaviour[] behaviours = null, params string[] events) =>
            states.Add(new State { name = name, length = length, behaviours = behaviours ?? new StateMachineBehaviour[0], events = events });

        public bool isInitialized => isActiveAndEnabled;

        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        /// <summary>
        /// Ignored in this stub; Unity stores the value for transitions.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void Play(string stateName) => pendingPlay = stateName;
        /// <summary>
        /// The duration is ignored: the switch is instant on the next Step, with no blend.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => pendingPlay = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current ?? defaultState);

        internal void Step()
        {
            if (!isActiveAndEnabled) { current = null; return; }
            if (current == null) Enter(defaultState);
            if (pendingPlay != null)
            {
                string next = pendingPlay;
                pendingPlay = null;
                Switch(next);
            }
            else if (triggers.Count > 0)
            {
                string next = triggers[0];
                triggers.RemoveAt(0);
                Switch(next);
            }
            if (!isActiveAndEnabled) return;
            stateTime += Time.deltaTime;
            State s = Find(current);
            if (s != null && s.length > 0 && stateTime >= s.length) Switch(defaultState);
        }

        State Find(string name) => states.FirstOrDefault(s => s.name == name);

        void Switch(string next)
        {
            State old = Find(current);
            if (old != null)
                foreach (var b in old.behaviours) b.OnStateExit(this, new AnimatorStateInfo(old.name), 0);
            if (!isActiveAndEnabled) { current = null; return; }
            Enter(next);
        }

        void Enter(string name)
        {
            current = name;
            stateTime = 0;
            State s = Find(name);
            if (s == null) return;
            foreach (var b in s.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(name), 0);
            foreach (var e in s.events) if (gameObject.activeInHierarchy) SendMessage(e);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string name) => this.name == name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
