// Stand-in for the Unity engine (UnityEngine): the Animator, with its parameters and the states a scene may give it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return stateName == name; }
    }

    // Unity's animator controller is not here: a scene may list the states, each a name, a length and the
    // parameter values that select it. After a parameter changes, the first state whose values
    // all hold becomes current. Play(state) makes that state current.
    public class Animator : Behaviour
    {
        [Serializable]
        public class Condition
        {
            public string parameter;
            public float value = 1;
        }
        [Serializable]
        public class State
        {
            public string name;
            public float length = 1;
            public Condition[] when = new Condition[0];
        }

        public State[] states = new State[0];
        public float speed = 1;
        [NonSerialized] readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] State current;
        [NonSerialized] float time;

        State Current { get { return current ?? (current = states.FirstOrDefault()); } }

        public void SetInteger(string name, int value) { Set(name, value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }
        public void SetTrigger(string name) { triggers.Add(name); Set(name, 1); }
        float Get(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }

        void Set(string name, float value)
        {
            parameters[name] = value;
            State next = states.FirstOrDefault(s => s.when.Length > 0 && s.when.All(c => Mathf.Approximately(Get(c.parameter), c.value)));
            if (next == null) return;
            foreach (Condition c in next.when) if (triggers.Remove(c.parameter)) parameters.Remove(c.parameter);
            if (next != Current) Enter(next);
        }

        void Enter(State s) { current = s; time = 0; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            State s = states.FirstOrDefault(x => x.name == stateName);
            if (s == null)
            {
                s = new State { name = stateName };
                states = states.Concat(new[] { s }).ToArray();
            }
            Enter(s);
            time = normalizedTime * s.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current;
            if (s == null) return new AnimatorStateInfo { stateName = "" };
            return new AnimatorStateInfo { stateName = s.name, normalizedTime = s.length > 0 ? time / s.length : 0 };
        }

        internal void Advance(float deltaTime)
        {
            if (enabled) time += deltaTime * speed;
        }
    }
}
