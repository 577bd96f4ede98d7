// Stand-in for the Unity engine's player loop: Engine (frame stepping), lifecycle messages, MonoBehaviour, coroutines, Invoke, Time, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool QuitRequested;
        public static IReadOnlyList<GameObject> Objects => Lifecycle.Objects;

        public static void Step(float dt)
        {
            Time.Advance(dt);
            Lifecycle.RunStarts();
            // Physics steps once per frame with the scaled frame time, whereas Unity runs
            // FixedUpdate and physics on a fixed timestep, which can mean several steps or none in
            // one frame.
            if (Time.deltaTime > 0f) Physics.Simulate(Time.deltaTime);
            Lifecycle.CallAll("Update");
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            Lifecycle.RunStarts();
            Lifecycle.CallAll("LateUpdate");
            DG.Tweening.DOTween.Tick(Time.deltaTime, dt);
            GUILayout.BeginPass();
            Lifecycle.CallAll("OnGUI");
            GUILayout.EndPass();
            Lifecycle.RunDestroys();
            Input.EndFrame();
        }

        public static void Reset()
        {
            DG.Tweening.DOTween.KillAll();
            foreach (GameObject go in Lifecycle.Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            Lifecycle.Objects.Clear();
            Lifecycle.Components.Clear();
            Lifecycle.Pending.Clear();
            Scheduler.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            GUILayout.Reset();
            QuitRequested = false;
            PlayerPrefs.Reload();
        }
    }

    public static class Time
    {
        static double scaled, unscaled;
        static float scale = 1f;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
        internal static double Scaled => scaled;
        internal static double Unscaled => unscaled;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // No cap is applied to the frame time here; Unity limits deltaTime by
            // Time.maximumDeltaTime.
            deltaTime = dt * scale;
            scaled += deltaTime;
            unscaled += dt;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!Scheduler.CanStart(this)) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return Scheduler.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.method == methodName);

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking() => Scheduler.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal double waitTime = -1;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.Unscaled + waitTime;
                bool wait = Time.Unscaled < until - 1e-6;
                if (!wait) until = -1;
                return wait;
            }
        }
    }

    internal static class Scheduler
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public double next;
            public float repeat;
        }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static void Clear()
        {
            coroutines.Clear();
            invokes.Clear();
        }

        internal static bool CanStart(MonoBehaviour mb)
        {
            if (!Object.Alive(mb) || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return false;
            }
            return true;
        }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!CanStart(mb)) return null;
            Coroutine co = new Coroutine { owner = mb, method = method, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)mb && !c.done && match(c)) c.done = true;
            }
        }

        internal static void StopAll(GameObject go)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.go == go) c.done = true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitTime = -1;
                co.waitFor = null;
                // Any yielded value other than a nested enumerator, a WaitForSeconds or an
                // unfinished Coroutine resumes on the next frame, so nothing here resumes at the
                // end of the frame or after a fixed update as Unity's matching yield instructions
                // do.
                co.waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) co.waitTime = Time.Scaled + w.seconds;
                else if (y is Coroutine c && !c.done) co.waitFor = c;
                return;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || Time.frameCount < co.waitFrame) continue;
                if (co.waitTime >= 0 && Time.Scaled < co.waitTime - 1e-6) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, name = name, next = Time.Scaled + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.target == (object)mb && (name == null || i.name == name));
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (!Object.Alive(e.target))
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.Scaled < e.next - 1e-6) continue;
                if (e.repeat > 0f) e.next += e.repeat;
                else invokes.Remove(e);
                MethodInfo m = Lifecycle.FindMethod(e.target.GetType(), e.name, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.name + " couldn't be called.");
                else Lifecycle.Call(e.target, m, null);
            }
        }
    }

    internal static class Lifecycle
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<(Object obj, double due)> Pending = new List<(Object, double)>();
        internal static bool Cloning;

        static readonly Dictionary<(Type, string), MethodInfo[]> byName = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Candidates(Type type, string name)
        {
            if (byName.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                }
                if (list.Count > 0) break;
            }
            found = list.ToArray();
            byName[(type, name)] = found;
            return found;
        }

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) zero = zero ?? m;
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
            }
            return value != null ? one ?? zero : zero ?? one;
        }

        internal static object Call(Component c, MethodInfo m, object value)
        {
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static object Send(Component c, string msg)
        {
            MethodInfo m = FindMethod(c.GetType(), msg, null);
            return m == null || m.GetParameters().Length != 0 ? null : Call(c, m, null);
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.live && !c.destroyed && IsEnabled(c) && c.go.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.live = true;
            Send(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            c.live = false;
            Send(c, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!(c is Transform)) Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy && child.go.activeInHierarchy) Activate(child.go);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            Scheduler.StopAll(go);
            foreach (Component c in go.components.ToArray())
            {
                if (c.live && !c.go.activeInHierarchy) Disable(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!child.go.activeInHierarchy) Deactivate(child.go);
            }
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Hierarchy(child.go)) yield return g;
            }
        }

        internal static void RunStarts()
        {
            foreach (Component c in Components.ToArray())
            {
                if (c.started || !c.live || c.destroyed) continue;
                c.started = true;
                if (Send(c, "Start") is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
        }

        internal static void CallAll(string msg)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c.live && c.started && !c.destroyed) Send(c, msg);
            }
        }

        internal static bool SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    MethodInfo m = FindMethod(c.GetType(), name, value);
                    if (m == null) continue;
                    found = true;
                    Call(c, m, value);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return found;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            Pending.Add((obj, Time.Scaled + t));
        }

        internal static void RunDestroys()
        {
            if (Pending.Count == 0) return;
            foreach ((Object obj, double due) p in Pending.ToArray())
            {
                if (Time.Scaled < p.due - 1e-6) continue;
                Pending.Remove(p);
                DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.selfActive = false;
                    Deactivate(go);
                }
                List<GameObject> all = new List<GameObject>(Hierarchy(go));
                foreach (GameObject g in all)
                {
                    Scheduler.StopAll(g);
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                    }
                }
                Transform tr = go.transform;
                if (tr.parentT != null) tr.parentT.children.Remove(tr);
                tr.parentT = null;
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        Components.Remove(c);
                    }
                    Objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c.live) Disable(c);
                if (c is MonoBehaviour mb) Scheduler.Stop(mb, x => true);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                Components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    // Instantiate: clones a hierarchy, copies serialized fields (public or [SerializeField]) and points
    // references into the cloned hierarchy at the clones, as Unity's serializer does.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects outside a scene are copied member by member, so their reference fields
                // point at the same instances as the original's; Unity's Instantiate copies their
                // serialized data instead.
                Object copy = (Object)memberwise.Invoke(original, null);
                copy.instanceId = Object.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            Lifecycle.Cloning = true;
            try
            {
                root = CloneTree(src, map);
                foreach (KeyValuePair<Object, Object> kv in map)
                {
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
                }
            }
            finally
            {
                Lifecycle.Cloning = false;
            }
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            if (pos.HasValue)
            {
                rt.localPosition = pos.Value;
                rt.localRotation = rot.Value;
            }
            else if (parent == null || worldStays)
            {
                rt.localPosition = src.transform.position;
                rt.localRotation = src.transform.rotation;
            }
            if (parent != null) rt.SetParent(parent, pos.HasValue || worldStays);
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.selfActive = src.selfActive;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            ((RectTransform)go.transform).CopyRect((RectTransform)src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneTree(child.go, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fs = list.ToArray();
            fieldCache[type] = fs;
            return fs;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (TryCloneValue(f.GetValue(src), map, 0, out object v)) f.SetValue(dst, v);
            }
        }

        static bool TryCloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) result = m;
                return true;
            }
            if (v is Events.UnityEventBase ev)
            {
                result = ev.CloneWith(x => x is Object xo && map.TryGetValue(xo, out Object xm) ? xm : x);
                return true;
            }
            // Plain class instances are not copied: a field holding one keeps whatever the new
            // component's constructor set, array slots holding one stay null, and list items keep
            // the original reference, whereas Unity's serializer deep-copies [Serializable]
            // classes.
            if (depth > 0) return false;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (TryCloneValue(a.GetValue(i), map, depth + 1, out object e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    TryCloneValue(item, map, depth + 1, out object e);
                    nl.Add(e);
                }
                result = nl;
                return true;
            }
            return false;
        }
    }
}
