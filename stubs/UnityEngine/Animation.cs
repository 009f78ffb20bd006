// Stand-in for UnityEngine's legacy animation: AnimationClip, AnimationEvent, AnimationState, Animation (clip timing and events, no poses).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // JSON: {"name":"attack","length":1.5,"wrapMode":"Loop","events":[{"time":0.5,"functionName":"AttackLeft"}]}; length defaults to 1 s
    public sealed class AnimationClip : Object
    {
        AnimationEvent[] evts = new AnimationEvent[0];
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get { return (AnimationEvent[])evts.Clone(); } set { evts = value ?? new AnimationEvent[0]; } }

        public void AddEvent(AnimationEvent evt)
        {
            var l = new List<AnimationEvent>(evts) { evt };
            l.Sort((a, b) => a.time.CompareTo(b.time));
            evts = l.ToArray();
        }

        // Sends the events whose time lies in (from, to] of the play time, [from, to] when starting at 0; cycles repeat for Loop/PingPong.
        internal void Fire(GameObject go, float from, float to, WrapMode mode)
        {
            if (evts.Length == 0 || to <= from || length <= 0f) return;
            bool cyc = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            int c0 = cyc ? (int)(from / length) : 0, c1 = cyc ? Math.Min((int)(to / length), c0 + 100) : 0;
            for (int c = c0; c <= c1; c++)
                foreach (AnimationEvent e in evts)
                {
                    float t = c * length + (mode == WrapMode.PingPong && (c & 1) == 1 ? length - e.time : e.time);
                    if ((t > from || (from == 0f && t == 0f)) && t <= to && go) e.Send(go);
                }
        }
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;

        // One argument: the first set one of string, object, float, int; none when all are unset.
        internal void Send(GameObject go)
        {
            // Unity hands an event function the value its parameter type asks for, or the
            // AnimationEvent itself; here the first set value among string, object, float and int
            // is sent, so a zero float or int counts as unset and never reaches the function.
            object p = !string.IsNullOrEmpty(stringParameter) ? (object)stringParameter : objectReferenceParameter ? objectReferenceParameter
                : floatParameter != 0f ? floatParameter : intParameter != 0 ? (object)intParameter : null;
            if (p == null) go.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(functionName, p, SendMessageOptions.DontRequireReceiver);
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode) { this.clip = clip; this.name = name; this.wrapMode = wrapMode; }
        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

        internal void Halt() { enabled = false; time = 0f; }

        // Advances one frame; true when it crossed the end of a cycle (the moment a queued clip takes over).
        internal bool Step(GameObject go, float dt)
        {
            float a = time, b = a + dt * speed, len = length;
            WrapMode m = wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;
            time = b;
            clip?.Fire(go, a, b, m);
            bool end = len <= 0f || Math.Floor(b / len) > Math.Floor(a / len);
            if (enabled && m == WrapMode.Once && time >= len) Halt();
            return end;
        }
    }

    // JSON: {"clip":"idle","clips":[{"name":"idle","length":2,"wrapMode":"Loop"},"jump"],"playAutomatically":true,"wrapMode":"Once"}
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        WrapMode wrap;
        [NonSerialized] Dictionary<string, AnimationState> map;
        [NonSerialized] readonly List<string> queue = new List<string>();

        Dictionary<string, AnimationState> States
        {
            get
            {
                map ??= new Dictionary<string, AnimationState>();
                if (clips != null) foreach (AnimationClip c in clips) if (c != null && !map.ContainsKey(c.name)) Add(c, c.name);
                if (clip != null && !map.ContainsKey(clip.name)) Add(clip, clip.name);
                return map;
            }
        }

        void Add(AnimationClip c, string n) { map[n] = new AnimationState(c, n, c.wrapMode != WrapMode.Default ? c.wrapMode : wrap); }

        public WrapMode wrapMode
        {
            get { return wrap; }
            set { wrap = value; foreach (AnimationState s in States.Values) s.wrapMode = value; }
        }
        public AnimationState this[string name] { get { return name != null && States.TryGetValue(name, out AnimationState s) ? s : null; } }
        public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { return this[name]?.enabled == true; }
        public int GetClipCount() { return States.Count; }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            if (newName != clip.name) clip = new AnimationClip { name = newName, length = clip.length, frameRate = clip.frameRate, wrapMode = clip.wrapMode, events = clip.events };
            clips ??= new List<AnimationClip>();
            clips.RemoveAll(c => c != null && c.name == newName);
            clips.Add(clip);
            _ = States;
            Add(clip, newName);
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            queue.Clear();
            foreach (AnimationState o in States.Values) if (o != s) o.Halt();
            s.enabled = true;
            s.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored: the state switches at once, where Unity blends the weights over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (!isPlaying) Play(animation);
            else queue.Add(animation);
            return s;
        }
        /// <summary>
        /// As with CrossFade, the fade is ignored and the state is only queued.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f) { return PlayQueued(animation); }

        public void Stop() { queue.Clear(); foreach (AnimationState s in States.Values) s.Halt(); }
        public void Stop(string name) { this[name]?.Halt(); }
        public void Rewind() { foreach (AnimationState s in States.Values) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        /// <summary>
        /// Sample does nothing here, as the stub has no poses; Unity applies the enabled states at
        /// their current times to the object.
        /// </summary>
        public void Sample() { }

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (playAutomatically && clip != null) Play();
        }

        internal void EngineUpdate(float deltaTime)
        {
            if (!enabled) return;
            bool ended = false;
            foreach (AnimationState s in new List<AnimationState>(States.Values))
                if (s.enabled && s.Step(gameObject, deltaTime)) ended = true;
            if (!ended || queue.Count == 0) return;
            string next = queue[0];
            queue.RemoveAt(0);
            List<string> rest = new List<string>(queue);
            this[next].time = 0f;
            Play(next);
            queue.AddRange(rest);
        }
    }
}
