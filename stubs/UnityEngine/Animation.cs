// Stand-in for Unity's legacy Animation: named clips that run in game time and fire their AnimationEvents on the GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only a function name, a time and a string parameter, whereas Unity's AnimationEvent
    /// also carries float, int and object reference parameters.
    /// </summary>
    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";

        public AnimationEvent()
        {
        }
    }

    public class AnimationClip : Object
    {
        List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length;

        public AnimationClip()
        {
        }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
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
        public bool enabled;

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;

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
            AnimationState s = DefaultState();
            if (s == null)
                return false;
            return Play(s.name);
        }

        public bool Play(string animation)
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
                if (other != s && other.enabled)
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

        public void Stop()
        {
            foreach (AnimationState s in states)
                StopState(s);
        }

        static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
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
                s.time += dt;
                // Every clip plays once and stops at its end whatever it is set to, since there is
                // no wrap mode here; in Unity a looping or ping-pong clip keeps playing.
                if (s.time >= length)
                {
                    FireEvents(s, from, length, inclusive);
                    StopState(s);
                    continue;
                }
                float to = s.time;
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
}
