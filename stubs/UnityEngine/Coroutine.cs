// Stand-in for Unity's coroutine handle and yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ...).
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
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

    /// <summary>
    /// In Unity, WaitForSeconds, Coroutine and AsyncOperation derive from YieldInstruction. These
    /// stubs share no base class.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }
    }
}
