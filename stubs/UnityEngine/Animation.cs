// Stand-in for Unity's legacy Animation: named clips that run in game time and fire their AnimationEvents on the GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        public AnimationEvent()
        {
        }
    }

    public class AnimationClip : Object
    {
        List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length;
        public float frameRate = 60f;
        public WrapMode wrapMode = WrapMode.Default;
        public bool legacy = true;

        public AnimationClip()
        {
        }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set
            {
                eventList = new List<AnimationEvent>(value ?? new AnimationEvent[0]);
                eventList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
            eventList.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal float eventFrom;
        internal bool firstStep;

        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public float weight = 1f;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode = WrapMode.Default;

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public bool animatePhysics;

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                    return s;
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            if (newClip == null)
                return;
            AnimationState s = Find(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.name = newName;
                s.owner = this;
                states.Add(s);
            }
            s.clip = newClip;
        }

        public void RemoveClip(string clipName)
        {
            AnimationState s = Find(clipName);
            if (s != null)
                states.Remove(s);
        }

        public void RemoveClip(AnimationClip c)
        {
            states.RemoveAll(s => s.clip == c);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s == null ? null : s.clip;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.enabled)
                        return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        // The default clip gets its own state on first use, as Unity lists it among the clips.
        AnimationState DefaultState()
        {
            if (clip == null)
                return null;
            AnimationState s = Find(clip.name);
            if (s == null)
            {
                AddClip(clip, clip.name);
                s = Find(clip.name);
            }
            return s;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            AnimationState s = DefaultState();
            if (s == null)
                return false;
            return Play(s.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            if (clip != null && animation == clip.name)
                DefaultState();
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!gameObject.activeInHierarchy)
                return false;
            foreach (AnimationState other in states)
            {
                if (other != s && other.enabled && (mode == PlayMode.StopAll || other.layer == s.layer))
                    StopState(other);
            }
            if (!s.enabled)
            {
                s.enabled = true;
                s.eventFrom = s.time;
                s.firstStep = true;
                Engine.AnimationStarted(this);
            }
            return true;
        }

        public bool CrossFade(string animation)
        {
            return Play(animation);
        }

        public bool CrossFade(string animation, float fadeLength)
        {
            return Play(animation);
        }

        public bool CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            return Play(animation, mode);
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
                StopState(s);
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
                StopState(s);
        }

        static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        public void Rewind()
        {
            foreach (AnimationState s in states)
                s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
                s.time = 0f;
        }

        public void Sample()
        {
        }

        internal override void EngineCloned(Component source)
        {
            states = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)source).states)
                AddClip(s.clip, s.name);
        }

        internal override void EngineEnable()
        {
            if (playAutomatically && clip != null)
                Play();
        }

        internal override void EngineDisable()
        {
            Stop();
        }

        // Advances every playing state by dt; fires the events passed; stops a state at the end of its clip.
        internal void Step(float dt)
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled || destroyed || !enabled)
                    continue;
                float length = s.length;
                float from = s.eventFrom;
                bool inclusive = s.firstStep;
                s.firstStep = false;
                s.time += dt * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode);
                if (mode == WrapMode.Loop && length > 0f && s.time >= length)
                {
                    FireEvents(s, from, length, inclusive);
                    while (s.time >= length)
                        s.time -= length;
                    FireEvents(s, 0f, s.time, true);
                    s.eventFrom = s.time;
                    continue;
                }
                if (s.time >= length && mode != WrapMode.ClampForever)
                {
                    FireEvents(s, from, length, inclusive);
                    StopState(s);
                    continue;
                }
                float to = s.time > length ? length : s.time;
                FireEvents(s, from, to, inclusive);
                s.eventFrom = to;
            }
        }

        void FireEvents(AnimationState s, float from, float to, bool inclusive)
        {
            if (s.clip == null)
                return;
            foreach (AnimationEvent e in s.clip.events)
            {
                if ((inclusive ? e.time >= from : e.time > from) && e.time <= to)
                {
                    if (destroyed || !gameObject.activeInHierarchy)
                        return;
                    Engine.SendAnimationEvent(gameObject, e);
                }
            }
        }

        internal bool HasPlayingState
        {
            get { return isPlaying; }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        public void Play(string stateName)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }
    }
}
