// Stand-in for Unity's engine (UnityEngine), not Unity itself: the Animator keeps its parameters and
// current state; the state machine (Unity's controller asset) is a function the host gives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name) { this.name = name; }

        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>The state machine, run once a frame; it may call Play.</summary>
        public Action<Animator> controller;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public bool applyRootMotion;

        public string state { get; private set; }
        public float stateTime { get; private set; }

        public void SetFloat(string name, float value) => floats[name] = value;

        /// <summary>Moves the value toward the target, reaching it after dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            floats[name] = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetInteger(string name, int value) => ints[name] = value;

        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        public void Play(string stateName) => Play(stateName, -1, 0f);

        /// <summary>Enters the state, and calls OnStateEnter of each state machine behaviour.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateTime = 0f;
            foreach (StateMachineBehaviour b in behaviours.ToList())
                b.OnStateEnter(this, new AnimatorStateInfo(stateName), 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal void Tick(float deltaTime)
        {
            stateTime += deltaTime;
            controller?.Invoke(this);
        }
    }
}
