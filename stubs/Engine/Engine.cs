// Stand-in for the engine's runtime: the object registry, behaviours' life (Awake, OnEnable,
// Start, Update, OnGUI, OnDisable, OnDestroy), Invoke, coroutines, deferred Destroy, Instantiate,
// scene loading and the frame loop that the player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Pending { public MonoBehaviour target; public string method; public double due; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static readonly List<Component> s_PendingAwake = new List<Component>();
        static readonly List<Pending> s_Invokes = new List<Pending>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_Building;
        static int s_AssetBuilding;
        static int s_PendingScene = -1;
        static AsyncOperation s_PendingOperation;

        /// <summary>Where logs go (standard output unless the player or a test says otherwise).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<string> Gui = new List<string>();

        public static void Log(string line) { Output(line); }

        /// <summary>Forgets every object, scene, asset, timer and setting: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Scenes.Clear(); s_PendingAwake.Clear(); s_Invokes.Clear(); s_Coroutines.Clear();
            s_TimedDestroys.Clear(); s_DestroyQueue.Clear(); Gui.Clear();
            s_Building = 0; s_AssetBuilding = 0; s_PendingScene = -1; s_PendingOperation = null;
            Time.Reset(); Input.Reset(); Resources.Reset(); Physics.Reset(); AudioSource.Reset();
            Random.seed = Random.StartSeed;
        }

        public static void RegisterScene(int index, Action build) { s_Scenes[index] = build; }

        /// <summary>Builds the scene and wakes its objects, as the player does at launch.</summary>
        public static void LoadFirstScene(int index)
        {
            Build(s_Scenes[index]);
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.m_Parent == null) yield return go;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        internal static void Register(GameObject go)
        {
            if (s_AssetBuilding > 0) go.m_Asset = true;
            else s_Objects.Add(go);
        }

        /// <summary>Builds an asset (a prefab): its objects never live in a scene.</summary>
        internal static Object BuildAsset(Func<Object> build)
        {
            s_AssetBuilding++;
            try { return build(); }
            finally { s_AssetBuilding--; }
        }

        static void Build(Action build)
        {
            s_Building++;
            try { build(); }
            finally { s_Building--; }
            if (s_Building == 0) WakePending();
        }

        static void WakePending()
        {
            List<Component> batch = new List<Component>(s_PendingAwake);
            s_PendingAwake.Clear();
            foreach (Component c in batch)
                if (!c.m_Destroyed && !c.m_Awoken && c.m_GameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            c.m_Awoken = true;
            Call(c, "Awake", null);
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, "OnEnable", null);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_Asset) return c;
            if (s_Building > 0) s_PendingAwake.Add(c);
            else if (go.activeInHierarchy) Wake(c);
            return c;
        }

        internal static void SetActive(GameObject go, bool value, bool recursive)
        {
            List<GameObject> subtree = Subtree(go);
            Dictionary<GameObject, bool> before = new Dictionary<GameObject, bool>();
            foreach (GameObject g in subtree) before[g] = g.activeInHierarchy;
            if (recursive) foreach (GameObject g in subtree) g.m_ActiveSelf = value;
            else go.m_ActiveSelf = value;
            if (go.m_Asset || s_Building > 0) return;
            foreach (GameObject g in subtree)
            {
                bool now = g.activeInHierarchy;
                if (now == before[g]) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed || c is Transform) continue;
                    if (now)
                    {
                        if (!c.m_Awoken) { Wake(c); continue; }
                        Behaviour b = c as Behaviour;
                        if (b != null && b.m_Enabled) Call(c, "OnEnable", null);
                    }
                    else
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.m_Enabled && c.m_Awoken) Call(c, "OnDisable", null);
                    }
                }
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.m_Children) list.Add(child.gameObject);
            return list;
        }

        internal static IEnumerable<Component> FindComponents(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, as the engine calls its messages; false when it
        /// has none. An exception is logged and passed over.</summary>
        internal static bool Call(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
            try
            {
                object result = m.Invoke(c, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static object Convert(object arg, Type type)
        {
            if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(arg)) return arg;
            string s = arg as string;
            if (s != null && type.IsEnum) return Enum.Parse(type, s, true);
            if (s != null && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            return arg;
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Log("[exception] " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static bool SendMessage(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && c is MonoBehaviour && Call(c, name, arg)) received = true;
            return received;
        }

        /// <summary>Sends a message to every behaviour of every active object.</summary>
        public static void Broadcast(string name, object arg)
        {
            foreach (Component c in FindComponents(typeof(MonoBehaviour)))
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, name, arg);
        }

        // ---------------------------------------------------------------- timers and coroutines

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            s_Invokes.Add(new Pending { target = target, method = method, due = Time.s_Time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(p => p.target == (object)target && (method == null || p.method == method));
        }

        static void RunInvokes()
        {
            List<Pending> due = s_Invokes.FindAll(p => p.due <= Time.s_Time + 1e-6);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Pending p in due)
            {
                if (!s_Invokes.Remove(p)) continue;
                if (!p.target.m_Destroyed) Call(p.target, p.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            s_Coroutines.Remove(co);
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { LogException(e); return; }
            if (!more) return;
            co.m_Wait = co.m_Routine.Current;
            co.m_Frame = Time.frameCount;
            s_Coroutines.Add(co);
        }

        static void ResumeCoroutines(Predicate<object> ready)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { s_Coroutines.Remove(co); continue; }
                if (co.m_Frame < Time.frameCount && ready(co.m_Wait)) Step(co);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            if (delay > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go == null && comp is Transform) go = comp.gameObject;
            if (go != null)
            {
                List<GameObject> subtree = Subtree(go);
                foreach (GameObject g in subtree)
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is Behaviour && ((Behaviour)c).m_Enabled && c.m_Awoken) Call(c, "OnDisable", null);
                }
                foreach (GameObject g in subtree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c.m_Awoken) Call(c, "OnDestroy", null);
                foreach (GameObject g in subtree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (comp != null)
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b.m_Enabled && comp.m_Awoken && comp.m_GameObject.activeInHierarchy) Call(comp, "OnDisable", null);
                if (comp.m_Awoken) Call(comp, "OnDestroy", null);
                comp.m_Destroyed = true;
                comp.m_GameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, double> t in s_TimedDestroys.ToArray())
                if (t.Value <= Time.s_Time + 1e-6) { s_TimedDestroys.Remove(t); Destroy(t.Key, 0f); }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_Persistent = true;
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            s_Building++;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                clone.transform.localPosition = position ?? source.transform.position;
                clone.transform.localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : source.transform.eulerAngles;
                clone.transform.localScale = source.transform.localScale;
            }
            finally { s_Building--; }
            if (s_Building == 0) WakePending();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = AddComponent(go, c.GetType());
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
                if (!child.m_Destroyed) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what the engine serializes: a script's public and [SerializeField]
        /// fields, and an engine part's own fields; references inside the copied hierarchy point
        /// at the copy.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type stop = typeof(MonoBehaviour);
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) return mapped;
                Material mat = o as Material;
                // A Material referenced from outside the copied hierarchy becomes a fresh copy for
                // the clone, where Unity's clone keeps pointing at the same material.
                return mat != null ? new Material(mat) : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Any other reference, such as a List, is handed over as is, so the original and the
            // clone share one list; Unity gives a clone its own copy of each serialized list, and
            // leaves a field it does not serialize, such as a Dictionary, at its initial value
            // instead of copying it.
            return value;
        }

        // ---------------------------------------------------------------- scenes

        internal static AsyncOperation LoadLevel(int index)
        {
            if (!s_Scenes.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded"); return null; }
            s_PendingScene = index;
            s_PendingOperation = new AsyncOperation();
            return s_PendingOperation;
        }

        static void LoadPendingScene()
        {
            int index = s_PendingScene;
            AsyncOperation op = s_PendingOperation;
            s_PendingScene = -1;
            s_PendingOperation = null;
            foreach (GameObject root in new List<GameObject>(Roots()))
                if (!root.m_Persistent) DestroyNow(root);
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_TimedDestroys.RemoveAll(t => !t.Key);
            Build(s_Scenes[index]);
            op.progress = 1f;
            op.isDone = true;
            Broadcast("OnLevelWasLoaded", index);
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>Runs one frame: starts, physics and triggers, updates, timers, coroutines,
        /// animations, visibility, OnGUI, then deferred destroys and a pending scene load.</summary>
        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            if (Time.deltaTime > 0f)
            {
                Physics.Step(Time.deltaTime);
                // WaitForFixedUpdate coroutines resume once a frame here, after the one step, and
                // not at all on a frame with no elapsed time; Unity resumes them after each fixed
                // step, which can come zero or several times in one frame.
                ResumeCoroutines(w => w is WaitForFixedUpdate);
            }
            foreach (Component c in FindComponents(typeof(MonoBehaviour)))
            {
                MonoBehaviour mb = (MonoBehaviour)c;
                if (mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Call(mb, "Update", null);
            }
            RunInvokes();
            // Only a null wait or a finished AsyncOperation resumes here, besides
            // WaitForFixedUpdate above, so a routine that yields WaitForSeconds,
            // WaitForEndOfFrame, another coroutine or any other value stays suspended for good,
            // whereas Unity resumes each of those.
            ResumeCoroutines(w => w == null || (w is AsyncOperation && ((AsyncOperation)w).isDone));
            foreach (Component c in FindComponents(typeof(Animation))) ((Animation)c).Tick(Time.deltaTime);
            AudioSource.TickAll(1f / 60f);
            Renderer.UpdateVisibility();
            Gui.Clear();
            // OnGUI runs once a frame here, while Unity calls it at least twice a frame, for
            // layout and repaint, and again for each input event.
            foreach (Component c in FindComponents(typeof(MonoBehaviour)))
                if (((MonoBehaviour)c).m_Enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, "OnGUI", null);
            ProcessDestroys();
            if (s_PendingScene >= 0) LoadPendingScene();
            AudioSource.LogStarted();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (Component c in FindComponents(typeof(MonoBehaviour)))
                {
                    MonoBehaviour mb = (MonoBehaviour)c;
                    if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    Call(mb, "Start", null);
                }
                if (!any) return;
            }
        }
    }
}
