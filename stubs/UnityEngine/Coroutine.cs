// Stand-in for Unity's coroutine handle and yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ...).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine waiter;
        internal int waitKind;
        internal int readyFrame;
        internal float resumeAt;
        internal object pollTarget;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal bool activationAllowed = true;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : (activationAllowed ? 0f : 0.9f); }
        }

        public bool allowSceneActivation
        {
            get { return activationAllowed; }
            set { activationAllowed = value; }
        }

        public int priority;
    }
}
