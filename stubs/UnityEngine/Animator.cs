// Stand-in for UnityEngine.Animator, RuntimeAnimatorController and AnimatorStateInfo: a data-driven state machine that times clips and fires their events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // JSON: {"defaultState":"idle","parameters":[{"name":"attackTrigger","type":"Trigger"},{"name":"health","type":"Int","defaultValue":3}],
    //  "states":[{"name":"idle","clip":{"length":2},"loop":true},{"name":"attack","speed":1,"clip":{"length":1.5,"events":[{"time":0.5,"functionName":"AttackLeft"}]}}],
    //  "transitions":[{"from":"idle","to":"attack","conditions":[{"param":"attackTrigger","mode":"If"},{"param":"attackID","mode":"Equals","threshold":1}]},
    //   {"from":"attack","to":"idle","hasExitTime":true,"exitTime":1}]}    "from":"Any" = from every other state; modes If IfNot Greater Less Equals NotEqual
    public class RuntimeAnimatorController : Object
    {
        public enum ParameterType { Float, Int, Bool, Trigger }
        public enum ConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }
        [Serializable] public class Parameter { public string name; public ParameterType type; public float defaultValue; }
        [Serializable] public class Condition { public string param; public ConditionMode mode; public float threshold; }
        [Serializable] public class Transition { public string from, to; public Condition[] conditions = new Condition[0]; public bool hasExitTime; public float exitTime = 1f; }
        [Serializable]
        public class State
        {
            public string name;
            public AnimationClip clip;
            public float speed = 1f;
            public bool loop;
            internal float Length { get { return clip != null && clip.length > 0f ? clip.length : 1f; } }
            internal bool Loops { get { return loop || clip != null && clip.wrapMode == WrapMode.Loop; } }
        }

        public string defaultState;
        public Parameter[] parameters = new Parameter[0];
        public State[] states = new State[0];
        public Transition[] transitions = new Transition[0];

        internal State Find(string name)
        {
            if (name != null && name.StartsWith("Base Layer.")) name = name.Substring(11);
            return states == null ? null : Array.Find(states, s => s != null && s.name == name);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(RuntimeAnimatorController.State s, float time)
        {
            state = s.name;
            length = s.Length;
            normalizedTime = time / length;
            speed = s.speed;
            loop = s.Loops;
        }
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + state); } }
        public int shortNameHash { get { return Animator.StringToHash(state); } }
        public int nameHash { get { return fullPathHash; } }
        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }
        public bool loop { get; }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController ctrl;
        public float speed = 1f;
        /// <summary>
        /// Nothing reads applyRootMotion in this stub, so no motion from a clip ever reaches the
        /// transform; Unity moves the object by the animation's root motion when it is set.
        /// </summary>
        public bool applyRootMotion;
        [NonSerialized] Dictionary<string, float> vals;
        [NonSerialized] HashSet<string> trigs;
        [NonSerialized] RuntimeAnimatorController.State cur;
        [NonSerialized] float time;

        public RuntimeAnimatorController runtimeAnimatorController { get { return ctrl; } set { ctrl = value; cur = null; vals = null; } }

        Dictionary<string, float> P
        {
            get
            {
                if (vals != null) return vals;
                vals = new Dictionary<string, float>();
                trigs = new HashSet<string>();
                if (ctrl?.parameters != null)
                    foreach (RuntimeAnimatorController.Parameter p in ctrl.parameters)
                    {
                        vals[p.name] = p.defaultValue;
                        if (p.type == RuntimeAnimatorController.ParameterType.Trigger) trigs.Add(p.name);
                    }
                return vals;
            }
        }

        RuntimeAnimatorController.State Cur
        {
            get
            {
                if (cur == null && ctrl?.states != null && ctrl.states.Length > 0)
                {
                    cur = ctrl.Find(ctrl.defaultState) ?? ctrl.states[0];
                    time = 0f;
                }
                return cur;
            }
        }

        /// <summary>
        /// Unity logs a warning when a parameter name does not exist; here a getter gives 0 for it
        /// and a setter quietly adds it.
        /// </summary>
        float Get(string name) { return P.TryGetValue(name, out float v) ? v : 0f; }
        public float GetFloat(string name) { return Get(name); }
        public int GetInteger(string name) { return (int)Get(name); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetFloat(string name, float value) { P[name] = value; }
        public void SetInteger(string name, int value) { P[name] = value; }
        public void SetBool(string name, bool value) { P[name] = value ? 1f : 0f; }
        public void SetTrigger(string name) { P[name] = 1f; trigs.Add(name); }
        public void ResetTrigger(string name) { P[name] = 0f; }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }

        /// <summary>
        /// layerIndex is ignored because the controller has one layer; Unity returns the state of
        /// the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Cur == null ? default : new AnimatorStateInfo(cur, time); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            RuntimeAnimatorController.State s = ctrl?.Find(stateName);
            if (s == null) { Debug.LogWarning("Animator.Play: state " + stateName + " not found"); return; }
            bool keep = float.IsNegativeInfinity(normalizedTime);
            if (keep && s == Cur) return;
            cur = s;
            time = keep ? 0f : normalizedTime * s.Length;
        }
        /// <summary>
        /// transitionDuration is ignored and the state changes at once, while Unity blends the two
        /// states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer, normalizedTime); }

        bool Pass(RuntimeAnimatorController.Transition t)
        {
            bool none = t.conditions == null || t.conditions.Length == 0;
            if (none && !t.hasExitTime || t.hasExitTime && time / cur.Length < t.exitTime) return false;
            if (!none)
                foreach (RuntimeAnimatorController.Condition c in t.conditions)
                {
                    float v = Get(c.param);
                    bool ok = c.mode switch
                    {
                        RuntimeAnimatorController.ConditionMode.If => v != 0f,
                        RuntimeAnimatorController.ConditionMode.IfNot => v == 0f,
                        RuntimeAnimatorController.ConditionMode.Greater => v > c.threshold,
                        RuntimeAnimatorController.ConditionMode.Less => v < c.threshold,
                        RuntimeAnimatorController.ConditionMode.Equals => v == c.threshold,
                        _ => v != c.threshold,
                    };
                    if (!ok) return false;
                }
            return true;
        }

        internal override void EngineAwake()
        {
            base.EngineAwake();
            _ = Cur;
        }

        // Takes the first passing transition (Any-state ones first), consuming its triggers, then advances the state and fires its clip events.
        internal void EngineUpdate(float deltaTime)
        {
            if (!enabled || Cur == null) return;
            _ = P;
            RuntimeAnimatorController.Transition[] ts = ctrl.transitions ?? new RuntimeAnimatorController.Transition[0];
            RuntimeAnimatorController.Transition t = Array.Find(ts, x => x.from == "Any" && x.to != cur.name && Pass(x)) ?? Array.Find(ts, x => x.from == cur.name && Pass(x));
            RuntimeAnimatorController.State next = t == null ? null : ctrl.Find(t.to);
            if (next != null)
            {
                if (t.conditions != null) foreach (RuntimeAnimatorController.Condition c in t.conditions) if (trigs.Contains(c.param)) vals[c.param] = 0f;
                // The switch is immediate, with no blend between the states such as Unity performs
                // over a transition's duration.
                cur = next;
                time = 0f;
            }
            RuntimeAnimatorController.State s = cur;
            float a = time, b = time = a + deltaTime * speed * s.speed;
            s.clip?.Fire(gameObject, a, b, s.Loops ? WrapMode.Loop : WrapMode.ClampForever);
        }
    }
}
