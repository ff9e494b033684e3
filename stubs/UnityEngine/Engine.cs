// Stand-in for the Unity engine (UnityEngine): the player loop (messages, frames, coroutines, destruction, scene changes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Engine
    {
        /// <summary>
        /// Each frame advances time by exactly this amount, so 30 frames are always one second of
        /// game time; Unity uses the real time each frame took.
        /// </summary>
        internal const float FrameLength = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> posted = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        static float fixedAccumulator;

        internal static IEnumerable<Component> AllComponents() { return all.Where(c => !c.destroyed && c.go.activeInHierarchy); }
        internal static void Register(Component c) { all.Add(c); }

        internal static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear(); all.Clear(); coroutines.Clear(); destroyQueue.Clear(); posted.Clear();
            suspended = 0; pendingScene = null; pendingOperation = null; fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, withArg ? new[] { arg } : null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static bool Invoke(MonoBehaviour mb, string name, object value)
        {
            return Call(mb, name, value, true) || Call(mb, name);
        }

        // Brings every behaviour of the object and its children up to date with its active state: Awake on the
        // first activation, then OnEnable or OnDisable on every change.
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (suspended > 0) return;
            var objects = new List<GameObject>();
            Gather(go.transform, children, objects);
            foreach (GameObject g in objects)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) RefreshOne(b);
        }
        static void Gather(Transform t, bool children, List<GameObject> list)
        {
            list.Add(t.go);
            if (children) foreach (Transform c in t.children.ToList()) Gather(c, true, list);
        }

        internal static void RefreshOne(Behaviour b)
        {
            if (suspended > 0 || b.destroyed) return;
            bool act = b.go.activeInHierarchy;
            if (act && !b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
                if (b.destroyed) return;
                act = b.go.activeInHierarchy;
            }
            bool want = act && b.enabled;
            if (want != b.enableSent)
            {
                b.enableSent = want;
                if (b is MonoBehaviour) Call(b, want ? "OnEnable" : "OnDisable");
            }
            if (!act && b is MonoBehaviour mb) StopCoroutines(mb, c => true);
        }

        static void CallAll(string message)
        {
            foreach (Component c in all.ToList())
            {
                if (c is Behaviour b && b.started && b.isActiveAndEnabled) Call(b, message);
            }
        }

        static void CallStarts()
        {
            foreach (Component c in all.ToList())
            {
                if (c is Behaviour b && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (b is MonoBehaviour) Call(b, "Start");
                }
            }
        }

        // ---- the frame ----------------------------------------------------------------------

        // For the Java side's messages to the game (stubs/AndroidSdk): they arrive on the main thread on a later frame.
        internal static void Post(float delay, Action action)
        {
            posted.Add(new KeyValuePair<float, Action>(Time.unscaledTime + delay, action));
        }

        internal static void Frame()
        {
            Time.Advance(FrameLength);
            Input.BeginFrame();
            foreach (var due in posted.Where(p => p.Key <= Time.unscaledTime).ToList())
            {
                posted.Remove(due);
                due.Value();
            }
            CallStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(typeof(WaitForFixedUpdate));
            }
            Input.DispatchPointer();
            CallStarts();
            CallAll("Update");
            Resume(null);
            foreach (Animator a in AllComponents().OfType<Animator>().ToList()) a.Advance(Time.deltaTime);
            CallAll("LateUpdate");
            Resume(typeof(WaitForEndOfFrame));
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                LoadSceneNow(name);
                if (op != null) op.isDone = true;
            }
            PlayerPrefs.Flush();
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject g in roots.ToList()) if (!g.keep) DestroyNow(g);
            List<GameObject> loaded = SceneLoader.Load(name);
            foreach (GameObject g in loaded) if (!g.destroyed) Refresh(g);
        }

        // ---- destruction --------------------------------------------------------------------

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var objects = new List<GameObject>();
                Gather(go.transform, true, objects);
                foreach (GameObject g in objects)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    {
                        if (b.enableSent) { b.enableSent = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
                        if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                    }
                foreach (GameObject g in objects)
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                        c.destroyed = true;
                        all.Remove(c);
                    }
                foreach (GameObject g in objects) g.destroyed = true;
                if (go.transform.parentTf != null) go.transform.parentTf.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); if (mb.awoken) Call(mb, "OnDestroy"); }
                c.destroyed = true;
                c.go.components.Remove(c);
                all.Remove(c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        // ---- coroutines ---------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.waitFor = y;
                return;
            }
        }

        static bool Ready(Coroutine co, Type phase)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return phase == w.GetType();
            if (phase != null) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void Resume(Type phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, phase)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && which(co)) co.done = true;
        }

        // ---- finding ------------------------------------------------------------------------

        internal static Transform FindPath(Transform from, string path, bool makeBlank)
        {
            Transform t = from;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.FirstOrDefault(c => c.go.name == part);
                // Unlike Unity's Transform.Find, which returns null for a missing child, a missing
                // child under an object loaded from a scene is created here as an empty
                // placeholder, so lookups into scene content do not fail; under objects made at
                // runtime the result is still null.
                if (next == null && makeBlank && t.go.fromScene) next = MakeBlank(part, t);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal static Transform FindByName(Transform t, string name)
        {
            if (!t.go.active) return null;
            if (t.go.name == name) return t;
            foreach (Transform c in t.children)
            {
                Transform found = FindByName(c, name);
                if (found != null) return found;
            }
            return null;
        }

        // A blank placeholder for scene content that isn't written.
        internal static Transform MakeBlank(string name, Transform parent)
        {
            var go = new GameObject(name, false) { fromScene = true, blank = true };
            go.transform.parentTf = parent;
            if (parent != null) parent.children.Add(go.transform); else roots.Add(go);
            return go.transform;
        }

        internal static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parentTf; t != null; t = t.parentTf) path = t.go.name + "/" + path;
            return path;
        }

        // Finds an object by its full path from a root, active or not.
        internal static GameObject FindAnywhere(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.Where(r => r.name == parts[0]))
            {
                if (parts.Length == 1) return root;
                Transform t = FindPath(root.transform, parts[1], false);
                if (t != null) return t.go;
            }
            return null;
        }
    }
}
