// Not a Unity type: the engine loop that plays Unity's part for the host and the stand-ins (frames, life cycle,
// coroutines, animations, destruction and scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class DestroyEntry
        {
            public Object target;
            public double due;
        }

        const int WaitNextFrame = 0;
        const int WaitScaled = 1;
        const int WaitEndOfFrame = 3;
        const int WaitChild = 4;
        const int WaitPoll = 5;

        public static string DataPath = DefaultDataPath();
        public static bool QuitRequested;

        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Animation> animations = new List<Animation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> posted = new List<Action>();
        static List<DestroyEntry> destroyQueue = new List<DestroyEntry>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static string pendingLoad;
        static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static int deferDepth;
        static bool inEndOfFrame;
        static double scaledClock;
        static double fixedAccumulator;

        static string DefaultDataPath()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "game-data");
        }

        // ---- public API for the host and the stand-ins ----

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Post(Action a)
        {
            posted.Add(a);
        }

        public static void PressKey(KeyCode k)
        {
            Input.queued.Add(k);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / Time.FrameLength);
            for (int i = 0; i < n && !QuitRequested; i++)
                Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    CallMessage(mb, "OnApplicationPause", paused);
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    CallMessage(mb, "OnApplicationQuit", null);
            }
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // Loads a scene now (as the player loads its first scene), not at the end of a frame.
        public static void LoadScene(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in RootObjects())
            {
                if (!root.dontDestroyOnLoad)
                    DestroyNow(root);
            }
            ActiveScene = name;
            deferDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth == 0)
            {
                foreach (GameObject root in RootObjects())
                    RefreshTree(root);
            }
        }

        // The root GameObjects alive, in creation order (inactive ones too).
        public static GameObject[] RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && go.transform.parent == null)
                    roots.Add(go);
            }
            return roots.ToArray();
        }

        // Every GameObject alive in hierarchy order (roots in creation order, children depth first), inactive ones too.
        public static List<GameObject> AllObjectsInOrder()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in RootObjects())
                AddTree(root, all);
            return all;
        }

        // The names from the root down to go, joined by '/'.
        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        public static void Frame()
        {
            Time.frames++;
            float delta = Time.FrameLength * Time.scale;
            Time.scaledDelta = delta;
            scaledClock += delta;
            Input.NextFrame();

            // Answers posted last frame run after the Starts, as a Unity SDK's answers come in an Update.
            List<Action> actions = posted;
            posted = new List<Action>();
            RunStarts();
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            RunFixedUpdates(delta);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledState && !mb.destroyed)
                    CallMessage(mb, "Update", null);
            }
            RunCoroutines(false);
            foreach (Animation a in animations.ToArray())
            {
                if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy)
                    a.Step(delta);
            }
            animations.RemoveAll(a => a.destroyed || !a.HasPlayingState);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledState && !mb.destroyed)
                    CallMessage(mb, "LateUpdate", null);
            }
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            // Delayed destroys run here, after the end-of-frame coroutines. In Unity, destruction
            // is done after the Update loop but before rendering, so a WaitForEndOfFrame resume
            // there already finds the object gone.
            RunDestroyQueue();
            RunPendingLoad();
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            animations.Clear();
            coroutines.Clear();
            posted.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingLoad = null;
            pendingOps.Clear();
            deferDepth = 0;
            inEndOfFrame = false;
            scaledClock = 0;
            fixedAccumulator = 0;
            ActiveScene = null;
            QuitRequested = false;
            DataPath = DefaultDataPath();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reset();
            SystemInfo.Reset();
            Application.Reset();
            Screen.Reset();
            GUIUtility.systemCopyBuffer = "";
        }

        // ---- object registry ----

        // Holds back Awake/OnEnable while a hierarchy is being put together (scene builders, Instantiate).
        internal static void Defer(bool on)
        {
            deferDepth += on ? 1 : -1;
        }

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        static void AddTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                AddTree(child.gameObject, into);
        }

        internal static List<GameObject> PreOrder(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            AddTree(go, all);
            return all;
        }

        internal static void ParentChanged(GameObject go)
        {
        }

        internal static List<T> AllComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in AllObjectsInOrder())
            {
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && c is T)
                        found.Add((T)c);
                }
            }
            return found;
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                behaviours.Add(mb);
            RefreshComponent(c);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (deferDepth > 0)
                return;
            foreach (GameObject g in PreOrder(go))
            {
                foreach (Component c in g.components.ToArray())
                    RefreshComponent(c);
            }
        }

        // Brings one component in line with its object's state: Awake once active, then OnEnable/OnDisable.
        internal static void RefreshComponent(Component c)
        {
            if (deferDepth > 0 || c.destroyed)
                return;
            GameObject go = c.gameObject;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken && go.activeInHierarchy)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake", null);
                if (c.destroyed)
                    return;
            }
            Behaviour b = c as Behaviour;
            if (b == null)
                return;
            bool run = go.activeInHierarchy && b.enabled && !c.destroyed;
            if (run && !c.enabledState)
            {
                c.enabledState = true;
                if (mb != null)
                    CallMessage(mb, "OnEnable", null);
                else
                    c.EngineEnable();
            }
            else if (!run && c.enabledState)
            {
                c.enabledState = false;
                if (mb != null)
                    CallMessage(mb, "OnDisable", null);
                else
                    c.EngineDisable();
            }
            if (mb != null && !go.activeInHierarchy)
                StopCoroutines(mb, co => true);
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> pending = behaviours.FindAll(b => !b.started && b.enabledState && !b.destroyed);
                if (pending.Count == 0)
                    return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb.enabledState || mb.destroyed)
                        continue;
                    mb.started = true;
                    CallMessage(mb, "Start", null);
                }
            }
        }

        static void RunFixedUpdates(float delta)
        {
            fixedAccumulator += delta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                    {
                        if (mb.started && mb.enabledState && !mb.destroyed)
                            CallMessage(mb, "FixedUpdate", null);
                    }
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
        }

        // ---- messages by reflection ----

        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                methodCache[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // including Awake, Update, LateUpdate and FixedUpdate. Unity runs Start as a
                // coroutine but does not allow Awake or Update to be one.
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !target.destroyed && target.gameObject.activeInHierarchy)
                    StartCoroutine(target, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        static object Convert(object value, Type to)
        {
            if (value == null)
                return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value))
                return value;
            try
            {
                if (to.IsEnum)
                    return Enum.ToObject(to, value);
                return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return to.IsValueType ? Activator.CreateInstance(to) : null;
            }
        }

        // Calls the message named on one behaviour (a life-cycle call): the 0-argument form, or the 1-argument form with arg.
        static bool CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            if (ms.Length == 0)
                return false;
            MethodInfo chosen = null;
            foreach (MethodInfo m in ms)
            {
                int n = m.GetParameters().Length;
                if (arg != null && n == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                {
                    chosen = m;
                    break;
                }
                if (n == 0 && chosen == null)
                    chosen = m;
            }
            if (chosen == null)
                chosen = ms[0];
            object[] args = chosen.GetParameters().Length == 0 ? null : new object[] { Convert(arg, chosen.GetParameters()[0].ParameterType) };
            Invoke(mb, chosen, args);
            return true;
        }

        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object arg)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    continue;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(arg, m.GetParameters()[0].ParameterType) };
                try
                {
                    return (IEnumerator)m.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                    return null;
                }
            }
            Debug.LogError("Coroutine '" + name + "' couldn't be started!");
            return null;
        }

        // SendMessage to one GameObject: every behaviour on it with a method of that name. False when none has one.
        internal static bool SendMessageTo(GameObject go, string name, object value, bool hasValue)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (CallMessage(mb, name, value))
                    received = true;
            }
            return received;
        }

        internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                MethodInfo[] ms = Methods(mb.GetType(), e.functionName);
                if (ms.Length == 0)
                    continue;
                received = true;
                MethodInfo m = ms[0];
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    object v;
                    // Unity passes the event's floatParameter, intParameter or
                    // objectReferenceParameter to such a receiver. Here a float gets 0, an int or
                    // enum gets 0 and an Object gets null, and only the string parameter and the
                    // event itself come from e.
                    if (t == typeof(string))
                        v = e.stringParameter;
                    else if (t == typeof(float))
                        v = 0f;
                    else if (t == typeof(int) || t.IsEnum)
                        v = t.IsEnum ? Enum.ToObject(t, 0) : (object)0;
                    else if (t == typeof(AnimationEvent))
                        v = e;
                    else if (typeof(Object).IsAssignableFrom(t))
                        v = null;
                    else
                        v = Convert(null, t);
                    args = new object[] { v };
                }
                Invoke(mb, m, args);
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on object '" + go.name + "' has no receiver!");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = mb;
            co.routine = routine;
            co.methodName = methodName;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done)
                return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done)
                return;
            if (!more)
            {
                Finish(co);
                return;
            }
            Wait(co, co.routine.Current);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            Coroutine waiter = co.waiter;
            co.waiter = null;
            if (waiter != null && !waiter.done && waiter.waitKind == WaitChild && OwnerRunning(waiter))
                Step(waiter);
        }

        static void Wait(Coroutine co, object y)
        {
            co.readyFrame = Time.frames + 1;
            co.pollTarget = null;
            if (y == null)
            {
                co.waitKind = WaitNextFrame;
            }
            else if (y is WaitForSeconds)
            {
                co.waitKind = WaitScaled;
                co.resumeAt = (float)(scaledClock + ((WaitForSeconds)y).seconds);
            }
            else if (y is WaitForEndOfFrame)
            {
                co.waitKind = WaitEndOfFrame;
                co.readyFrame = inEndOfFrame ? Time.frames + 1 : Time.frames;
            }
            else if (y is Coroutine)
            {
                Coroutine child = (Coroutine)y;
                if (child.done)
                {
                    co.waitKind = WaitNextFrame;
                }
                else
                {
                    co.waitKind = WaitChild;
                    child.waiter = co;
                }
            }
            else if (y is IEnumerator)
            {
                Coroutine child = new Coroutine();
                child.owner = co.owner;
                child.routine = (IEnumerator)y;
                child.waiter = co;
                co.waitKind = WaitChild;
                coroutines.Add(child);
                Step(child);
            }
            else if (y is WWW || y is AsyncOperation)
            {
                co.waitKind = WaitPoll;
                co.pollTarget = y;
            }
            else
            {
                co.waitKind = WaitNextFrame;
            }
        }

        static bool OwnerRunning(Coroutine co)
        {
            return !co.owner.destroyed && co.owner.gameObject.activeInHierarchy;
        }

        static bool IsDone(object target)
        {
            WWW w = target as WWW;
            if (w != null)
                return w.isDone;
            AsyncOperation op = target as AsyncOperation;
            return op == null || op.isDone;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (!OwnerRunning(co))
                {
                    co.done = true;
                    continue;
                }
                if (Time.frames < co.readyFrame)
                    continue;
                bool ready;
                if (endOfFrame)
                    ready = co.waitKind == WaitEndOfFrame;
                else if (co.waitKind == WaitNextFrame)
                    ready = true;
                else if (co.waitKind == WaitScaled)
                    ready = scaledClock >= co.resumeAt - 1e-4;
                else if (co.waitKind == WaitPoll)
                    ready = IsDone(co.pollTarget);
                else
                    ready = false;
                if (ready)
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)mb && !co.done && match(co))
                    co.done = true;
            }
        }

        // ---- animations ----

        internal static void AnimationStarted(Animation a)
        {
            if (!animations.Contains(a))
                animations.Add(a);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            DestroyEntry e = new DestroyEntry();
            e.target = obj;
            e.due = scaledClock + Math.Max(0f, t);
            destroyQueue.Add(e);
        }

        static void RunDestroyQueue()
        {
            List<DestroyEntry> due = destroyQueue.FindAll(e => e.due <= scaledClock + 1e-4);
            destroyQueue.RemoveAll(e => e.due <= scaledClock + 1e-4);
            foreach (DestroyEntry e in due)
                DestroyNow(e.target);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroying)
                return;
            List<GameObject> tree = PreOrder(go);
            foreach (GameObject g in tree)
                g.destroying = true;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                    DisableForDestroy(c);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed)
                        CallMessage(mb, "OnDestroy", null);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                    MarkDestroyed(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.DetachForDestroy();
        }

        static void DisableForDestroy(Component c)
        {
            if (!c.enabledState)
                return;
            c.enabledState = false;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                CallMessage(mb, "OnDisable", null);
            else
                c.EngineDisable();
        }

        static void MarkDestroyed(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                StopCoroutines(mb, co => true);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroying)
                return;
            c.destroying = true;
            DisableForDestroy(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
                CallMessage(mb, "OnDestroy", null);
            MarkDestroyed(c);
            c.gameObject.components.Remove(c);
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = name;
            if (op != null)
                pendingOps.Add(op);
        }

        static void RunPendingLoad()
        {
            if (pendingLoad == null)
                return;
            string name = pendingLoad;
            List<AsyncOperation> ops = pendingOps;
            pendingLoad = null;
            pendingOps = new List<AsyncOperation>();
            LoadScene(name);
            foreach (AsyncOperation op in ops)
                op.done = true;
        }
    }
}
