// Part of the Unity stand-in: the host. It holds the scene, runs the frame loop and delivers the engine's messages;
// the example and the tests drive the game through it (scenes, prefabs, frames, input, clicks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        const double TimeEpsilon = 1e-5;

        static readonly List<GameObject> s_Objects = new List<GameObject>();   // scene objects, in creation order
        static readonly List<GameObject> s_Prefabs = new List<GameObject>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Repeat> s_Invokes = new List<Repeat>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        internal static readonly List<string> s_BuildList = new List<string>();
        internal static Scene s_ActiveScene;
        static int s_Defer;
        static int s_MakingPrefab;
        static bool s_InFrame;
        static bool s_InEndOfFrame;
        static double s_FixedAccumulator;
        static bool s_LoadPending;
        static string s_PendingName;
        static int s_PendingIndex;

        class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        // Unscaled seconds per frame.
        public static float FrameStep { get; set; } = 0.02f;

        public static string Version { get; set; } = "1.0";
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitCalled { get; set; }

        // What QualitySettings.GetQualityLevel answers.
        public static int QualityLevel { get; set; }

        internal static bool MakingPrefab { get { return s_MakingPrefab > 0; } }

        // ---- setup

        public static void Reset()
        {
            s_Defer = 0;
            s_MakingPrefab = 0;
            for (int pass = 0; pass < 10 && (s_Objects.Count > 0 || s_Prefabs.Count > 0); pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (go.m_Transform.m_Parent == null) DestroyNow(go);
                foreach (GameObject go in s_Prefabs.ToArray())
                    if (go.m_Transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Prefabs.Clear();
            s_Destroys.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Builders.Clear();
            s_BuildList.Clear();
            s_ActiveScene = default(Scene);
            s_LoadPending = false;
            s_InFrame = s_InEndOfFrame = false;
            s_FixedAccumulator = 0;
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Time.Reset();
            FrameStep = 0.02f;
            Version = "1.0";
            OpenedUrls.Clear();
            QuitCalled = false;
            QualityLevel = 0;
            Application.targetFrameRate = -1;
            // Random restarts from seed 0 after every Reset, so runs give the same numbers each
            // time, whereas Unity seeds its generator with a different value at each start.
            Seed(0);
        }

        public static void Seed(int seed) { Random.generator = new System.Random(seed); }

        public static void RegisterScenes(params string[] buildList)
        {
            s_BuildList.Clear();
            s_BuildList.AddRange(buildList);
        }

        public static void RegisterScene(string name, Action builder) { s_Builders[name] = builder; }

        public static void LoadScene(string name) { Load(SceneName(name), s_BuildList.IndexOf(SceneName(name))); }

        public static void LoadScene(int index) { Load(s_BuildList[index], index); }

        // Runs a builder into the current scene; Awake and OnEnable come after it returns, in creation order.
        public static void Build(Action builder)
        {
            s_Defer++;
            try { builder(); }
            finally { s_Defer--; }
            if (s_Defer == 0) WakeAll();
        }

        // A root outside the scene; the objects made in build are prefab objects too (no messages, not found).
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            s_MakingPrefab++;
            try
            {
                GameObject root = new GameObject(name);
                if (build != null) build(root);
                return root;
            }
            finally { s_MakingPrefab--; }
        }

        // ---- frames

        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.frameCount++;
                // The step is FrameStep times timeScale with no upper limit. Unity caps deltaTime
                // at Time.maximumDeltaTime. Here a large FrameStep gives an equally large
                // deltaTime, and the loop below runs every FixedUpdate the accumulator allows in
                // one frame.
                float dt = FrameStep * Time.timeScale;
                Time.s_DeltaTime = dt;
                Time.s_Time += dt;

                RunStarts();
                s_FixedAccumulator += dt;
                while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime - TimeEpsilon)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_InFixedUpdate = true;
                    try { CallStarted("FixedUpdate"); }
                    finally { Time.s_InFixedUpdate = false; }
                }
                CallStarted("Update");
                RunInvokes();
                RunCoroutines(false);
                CallStarted("LateUpdate");
                s_InEndOfFrame = true;
                RunCoroutines(true);
                s_InEndOfFrame = false;

                RunDestroys();
                if (s_LoadPending)
                {
                    s_LoadPending = false;
                    Load(s_PendingName, s_PendingIndex);
                }
            }
            finally
            {
                s_InEndOfFrame = false;
                s_InFrame = false;
                Input.EndFrame();
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Runs frames until that much scaled time has passed (frame steps of unscaled time while timeScale is 0).
        public static void RunSeconds(float seconds)
        {
            double passed = 0;
            while (passed < seconds - TimeEpsilon)
            {
                Frame();
                passed += Time.s_DeltaTime > 0f ? Time.s_DeltaTime : FrameStep;
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Component> pending = new List<Component>();
                foreach (GameObject go in s_Objects.ToArray())
                    foreach (Component c in go.m_Components)
                        if (c.m_Live && !c.m_Started) pending.Add(c);
                if (pending.Count == 0) return;
                foreach (Component c in pending)
                {
                    if (!c.m_Live || c.m_Started) continue;
                    c.m_Started = true;
                    Message(c, "Start", null, false);
                }
            }
        }

        static void CallStarted(string method)
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c.m_Live && c.m_Started) Message(c, method, null, false);
        }

        static void RunDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; )
            {
                KeyValuePair<Object, double> d = s_Destroys[i];
                if (Time.s_Time < d.Value - TimeEpsilon) { i++; continue; }
                s_Destroys.RemoveAt(i);
                DestroyNow(d.Key);
            }
        }

        // ---- objects and components

        internal static void Register(GameObject go)
        {
            if (go.m_IsPrefab) s_Prefabs.Add(go);
            else s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy) yield return go;
        }

        internal static List<Object> FindLive(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(go, type);
            // Only the first type a RequireComponent names is added here. Unity's attribute can
            // name up to three types and adds each one that is missing.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            Wake(c);
            return c;
        }

        // A RectTransform takes the place of the plain Transform, as in Unity.
        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            if (type.IsInstanceOfType(old)) return old;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.CopyLocal(old);
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.FindIndex(x => ReferenceEquals(x, old))] = t;
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = t;
                t.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[0] = t;
            go.m_Transform = t;
            return t;
        }

        // Awake then OnEnable, when the component's object is active in a live scene and no builder is running.
        static void Wake(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Awoken || c.m_Destroyed || c is Transform || go.m_IsPrefab || s_Defer > 0 || !go.activeInHierarchy) return;
            c.m_Awoken = true;
            Message(c, "Awake", null, false);
            RefreshLive(c);
        }

        static void WakeAll()
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    Wake(c);
        }

        // OnEnable / OnDisable as the component's enabled state and its object's activity change.
        internal static void RefreshLive(Component c)
        {
            GameObject go = c.m_GameObject;
            Behaviour b = c as Behaviour;
            bool live = c.m_Awoken && !c.m_Destroyed && !go.m_Destroyed && !go.m_IsPrefab && go.activeInHierarchy && (b == null || b.m_Enabled);
            if (live == c.m_Live) return;
            c.m_Live = live;
            Message(c, live ? "OnEnable" : "OnDisable", null, false);
        }

        // After SetActive or a change of parent: wakes, enables or disables the components below go; coroutines stop on inactive objects.
        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject go in GameObject.Tree(root, true))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                    if (!c.m_Awoken) Wake(c);
                    else RefreshLive(c);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = GameObject.Tree(go, true);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c.m_Live) { c.m_Live = false; Message(c, "OnDisable", null, false); }
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c.m_Awoken) Message(c, "OnDestroy", null, false);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    RemoveRef(s_Objects, g);
                    RemoveRef(s_Prefabs, g);
                }
                if (go.m_Transform.m_Parent != null) RemoveRef(go.m_Transform.m_Parent.m_Children, go.m_Transform);
            }
            else if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (comp != null)
            {
                if (comp.m_Live) { comp.m_Live = false; Message(comp, "OnDisable", null, false); }
                if (comp.m_Awoken) Message(comp, "OnDestroy", null, false);
                Forget(comp);
                RemoveRef(comp.m_GameObject.m_Components, comp);
            }
            else obj.m_Destroyed = true;
        }

        // List.Remove would use Unity's equality, under which all destroyed objects are equal.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            c.m_Live = false;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null) return;
            StopCoroutines(mb);
            s_Invokes.RemoveAll(r => r.owner == (object)mb);
        }

        // ---- Instantiate: a deep copy of the hierarchy with references inside it pointed at the copies.

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component) srcRoot = ((Component)original).m_GameObject;
            if (srcRoot == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> tree = GameObject.Tree(srcRoot, true);
            foreach (GameObject src in tree)
            {
                GameObject copy = new GameObject(src.name);
                copy.tag = src.tag;
                copy.layer = src.layer;
                copy.isStatic = src.isStatic;
                copy.m_ActiveSelf = src.m_ActiveSelf;
                if (src.m_Transform.GetType() != typeof(Transform)) ReplaceTransform(copy, src.m_Transform.GetType());
                copy.m_Transform.CopyLocal(src.m_Transform);
                map[src] = copy;
                map[src.m_Transform] = copy.m_Transform;
                if (src != srcRoot)
                {
                    Transform p = (Transform)map[src.m_Transform.m_Parent];
                    copy.m_Transform.m_Parent = p;
                    p.m_Children.Add(copy.m_Transform);
                }
                for (int i = 1; i < src.m_Components.Count; i++)
                {
                    Component c = src.m_Components[i];
                    Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.m_GameObject = copy;
                    copy.m_Components.Add(nc);
                    map[c] = nc;
                    pairs.Add(new KeyValuePair<Component, Component>(c, nc));
                }
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map);
                if (p.Key is Behaviour) ((Behaviour)p.Value).m_Enabled = ((Behaviour)p.Key).m_Enabled;
            }

            GameObject root = (GameObject)map[srcRoot];
            Transform rt = root.m_Transform;
            root.name = srcRoot.name + "(Clone)";
            rt.position = position.HasValue ? position.Value : srcRoot.m_Transform.position;
            rt.rotation = rotation.HasValue ? rotation.Value : srcRoot.m_Transform.rotation;
            RefreshTree(root);
            return (Object)map[original];
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field of the script's own classes is copied, public or
                    // private, readonly too, unless it is marked NonSerialized. Unity's
                    // Instantiate copies only serialized fields, meaning public ones and those
                    // marked SerializeField, and never readonly ones. In Unity, other fields of
                    // the copy keep what its initializers give.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            // Delegates, and (below) values of System types other than List and one-dimensional
            // arrays, such as a Dictionary, are handed over as the same reference, so the clone
            // shares them with its source. Unity does not serialize these, so in Unity a clone
            // keeps the value its own field initializer gave.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, list.Count);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return v;
            if (t.IsValueType)
            {
                object boxed = v;
                CopyFields(v, boxed, t, map);
                return boxed;
            }
            if (map.TryGetValue(v, out mapped)) return mapped;
            object obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = obj;
            CopyFields(v, obj, t, map);
            return obj;
        }

        // ---- messages

        static MethodInfo[] Methods(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            found = list.ToArray();
            s_Methods[key] = found;
            return found;
        }

        // The method of that name on the component's type (public or not, inherited too) taking the value, or no parameter.
        static MethodInfo Receiver(Component c, string name, object value, bool hasValue, out bool passValue)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                Type pt = ps[0].ParameterType;
                if (hasValue && (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)))
                {
                    passValue = true;
                    return m;
                }
            }
            passValue = false;
            return none;
        }

        // Calls the method by name and gives back what it returned (used by StartCoroutine(string)).
        internal static object CallByName(Component c, string name)
        {
            bool pass;
            MethodInfo m = Receiver(c, name, null, false, out pass);
            return m != null ? m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) : null;
        }

        // Delivers an engine message; an IEnumerator result runs as a coroutine; exceptions are logged, as Unity does.
        internal static bool Message(Component c, string name, object value, bool hasValue)
        {
            bool pass;
            MethodInfo m = Receiver(c, name, value, hasValue, out pass);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, pass ? new object[] { value } : null, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        // SendMessage: every component of an active scene object, enabled or not.
        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue = true)
        {
            if (go.m_IsPrefab || !go.activeInHierarchy) return false;
            bool answered = false;
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && Message(c, name, value, hasValue)) answered = true;
            return answered;
        }

        // A message to every component of the active scene objects (OnApplicationQuit, OnLevelWasLoaded).
        internal static void Broadcast(string name, object value = null, bool hasValue = false)
        {
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed) Message(c, name, value, hasValue);
        }

        // ---- coroutines and repeats

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner) || owner.m_GameObject.m_IsPrefab || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done) return;
            if (!more)
            {
                End(co);
                foreach (Coroutine waiting in s_Coroutines.ToArray())
                    if (waiting.m_WaitingFor == co && !waiting.m_Done) Step(waiting);
                return;
            }
            object y = co.m_Routine.Current;
            co.m_ResumeFrame = Time.frameCount + 1;
            co.m_ResumeAt = 0;
            co.m_AtEndOfFrame = false;
            co.m_WaitingFor = null;
            if (y is WaitForSeconds) co.m_ResumeAt = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            else if (y is WaitForEndOfFrame)
            {
                co.m_AtEndOfFrame = true;
                if (s_InFrame && !s_InEndOfFrame) co.m_ResumeFrame = Time.frameCount;
            }
            else if (y is Coroutine) co.m_WaitingFor = (Coroutine)y;
            else if (y is IEnumerator) co.m_WaitingFor = StartCoroutine(co.m_Owner, (IEnumerator)y);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_AtEndOfFrame != endOfFrame || Time.frameCount < co.m_ResumeFrame) continue;
                if (co.m_WaitingFor != null && !co.m_WaitingFor.m_Done) continue;
                if (Time.s_Time < co.m_ResumeAt - TimeEpsilon) continue;
                Step(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && (c == co || (routine != null && c.m_Routine == routine))) End(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner) End(c);
        }

        static void End(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            bool pass;
            if (Receiver(owner, method, null, false, out pass) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new Repeat { owner = owner, method = method, next = Time.s_Time + time, rate = repeatRate });
        }

        static void RunInvokes()
        {
            foreach (Repeat r in s_Invokes.ToArray())
            {
                while (!r.owner.m_Destroyed && Time.s_Time >= r.next - TimeEpsilon)
                {
                    Message(r.owner, r.method, null, false);
                    if (r.rate <= 0f) { s_Invokes.Remove(r); break; }
                    r.next += r.rate;
                }
            }
        }

        // ---- scenes

        internal static string SceneName(string nameOrPath)
        {
            int slash = nameOrPath.LastIndexOf('/');
            string name = slash >= 0 ? nameOrPath.Substring(slash + 1) : nameOrPath;
            return name.EndsWith(".unity") ? name.Substring(0, name.Length - 6) : name;
        }

        internal static void RequestLoad(string name, int index)
        {
            if (name != null)
            {
                name = SceneName(name);
                index = s_BuildList.IndexOf(name);
                if (index < 0 && !s_Builders.ContainsKey(name))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                    return;
                }
            }
            else if (index < 0 || index >= s_BuildList.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            else name = s_BuildList[index];
            s_LoadPending = true;
            s_PendingName = name;
            s_PendingIndex = index;
        }

        static void Load(string name, int index)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Destroys.RemoveAll(d => Object.IsNull(d.Key));
            s_ActiveScene = new Scene(name, index);
            Time.s_LevelLoadTime = Time.s_Time;
            Action builder;
            if (s_Builders.TryGetValue(name, out builder)) Build(builder);
            else Debug.Log("Scene '" + name + "' has no builder: it is empty.");
            Broadcast("OnLevelWasLoaded", index, true);
        }

        // ---- input

        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }

        public static void SetButton(string name, bool pressed)
        {
            if (pressed && Input.s_Buttons.Add(name)) Input.s_ButtonsDown.Add(name);
            if (!pressed) Input.s_Buttons.Remove(name);
        }

        // Down (and held) for the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.s_Keys.Add(key);
            Input.s_KeysDown.Add(key);
            Input.s_KeysReleaseAfterFrame.Add(key);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Input.s_KeysReleaseAfterFrame.Remove(key);
            if (pressed && Input.s_Keys.Add(key)) Input.s_KeysDown.Add(key);
            if (!pressed) Input.s_Keys.Remove(key);
        }

        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !Input.s_Mouse[button]) Input.s_MouseDown[button] = true;
            Input.s_Mouse[button] = pressed;
        }

        // ---- clicks

        // Invokes onClick while the button is interactable, enabled and active, and the object's other click handlers.
        public static bool Click(Button button)
        {
            if (Object.IsNull(button) || !button.interactable || !button.enabled || !button.gameObject.activeInHierarchy) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            ClickHandlers(button.gameObject);
            return true;
        }

        // The object's Button, or else its click handlers only.
        public static bool Click(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null) return Click(button);
            if (!obj.activeInHierarchy) return false;
            return ClickHandlers(obj);
        }

        static bool ClickHandlers(GameObject obj)
        {
            bool any = false;
            foreach (Component c in obj.m_Components.ToArray())
            {
                IPointerClickHandler handler = c as IPointerClickHandler;
                Behaviour b = c as Behaviour;
                if (handler == null || c is Button || (b != null && !b.isActiveAndEnabled)) continue;
                any = true;
                try { handler.OnPointerClick(new PointerEventData(EventSystem.current)); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }
    }
}
