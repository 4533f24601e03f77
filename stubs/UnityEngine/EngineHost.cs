// Stand-in for the Unity engine (not rebuilt): the host API (EngineHost), the frame loop, messages, coroutines, destroy, instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the player (the host) and the tests use to drive the stand-in.</summary>
    public static class EngineHost
    {
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
        /// <summary>Where Resources finds shipped text files: &lt;DataPath&gt;/Resources.</summary>
        public static string ResourcesPath
        {
            get { return Path.Combine(DataPath ?? "", "Resources"); }
        }
        public static string Version { get; } = "1.0.0";
        public static float FrameDelta { get; } = 1f / 30f;
        public static int ScreenWidth { get; set; } = 1280;
        public static int ScreenHeight { get; set; } = 800;
        public static Func<string, Type, Object> ResourceFactory { get; set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> PlayedMovies { get; } = new List<string>();
        public static bool QuitRequested { get; set; }

        public static void Frame() { Engine.Frame(); }

        public static void Reset() { Engine.Reset(); }

        public static void FillSerializedFields(Component c) { Engine.FillSerializedFields(c); }

        /// <summary>A prefab template: a GameObject outside every scene; its components (and its children's) wake
        /// only in the copies Instantiate makes.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name, false); }

        /// <summary>An animator's controller: its states in the order they play, the default one first.</summary>
        public static void SetAnimatorStates(Animator animator, params string[] states) { animator.m_States = states; }
    }

    internal static class Engine
    {
        internal const string PersistentSceneName = "DontDestroyOnLoad";
        const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<MonoBehaviour> StartQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        internal static readonly List<AsyncOperation> AsyncOps = new List<AsyncOperation>();
        internal static string ActiveScene = "";
        internal static string PendingScene;
        internal static int FrameCount;
        internal static double Time;
        internal static float DeltaTime = EngineHost.FrameDelta;
        internal static bool InFrame;

        internal sealed class InvokeCall
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal double At;
            internal int Frame;
        }

        // ---------------------------------------------------------------- frame loop

        internal static void Frame()
        {
            if (InFrame) return;
            InFrame = true;
            try
            {
                FrameCount++;
                // Each frame advances time by the fixed FrameDelta of 1/30 s, whatever real time
                // has passed. Unity instead measures deltaTime as the actual time between frames.
                DeltaTime = EngineHost.FrameDelta;
                if (FrameCount > 1) Time += DeltaTime;
                WWW.PaceWithNetwork(DeltaTime);

                RunStarts();
                // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times
                // per frame so that physics keeps a fixed timestep apart from the frame rate.
                Broadcast("FixedUpdate");
                RunCoroutines(co => co.m_Wait is WaitForFixedUpdate && co.m_WaitFrame < FrameCount);
                RunStarts();
                Broadcast("Update");
                RunInvokes();
                RunCoroutines(ReadyAfterUpdate);
                Broadcast("LateUpdate");
                // OnGUI is called once per frame here. Unity calls it once per GUI event, so at
                // least twice per frame (layout and repaint) and more often when there is input.
                Broadcast("OnGUI");

                // End of frame.
                RunCoroutines(co => co.m_Wait is WaitForEndOfFrame);
                for (int guard = 0; PendingDestroy.Count > 0 && guard < 100; guard++)
                {
                    Object[] batch = PendingDestroy.ToArray();
                    PendingDestroy.Clear();
                    foreach (Object o in batch) DestroyNow(o);
                }
                foreach (AsyncOperation op in AsyncOps.ToArray())
                {
                    // Progress steps from 0 to 0.45 to 0.9 over two frames, whatever the scene
                    // holds. In Unity it follows the real loading work. As in Unity, progress
                    // holds at 0.9 while allowSceneActivation is false.
                    if (op.m_Progress < 0.9f) op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.45f);
                    if (op.m_Progress >= 0.9f && op.allowSceneActivation)
                    {
                        AsyncOps.Remove(op);
                        LoadSceneNow(op.m_Scene);
                        op.m_Progress = 1f;
                        op.m_Done = true;
                    }
                }
                if (PendingScene != null)
                {
                    string scene = PendingScene;
                    PendingScene = null;
                    LoadSceneNow(scene);
                }
            }
            finally
            {
                InFrame = false;
            }
        }

        static void RunStarts()
        {
            while (StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = StartQueue.ToArray();
                StartQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_OnState) continue;
                    mb.m_Started = true;
                    MethodInfo m = FindMethod(mb.GetType(), "Start");
                    if (m == null) continue;
                    if (Call(mb, m) is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        static void Broadcast(string message)
        {
            var targets = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.m_Components)
                {
                    if (!(c is MonoBehaviour mb) || !mb.m_OnState || !mb.m_Started) continue;
                    MethodInfo m = FindMethod(mb.GetType(), message);
                    if (m != null) targets.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(mb, m));
                }
            }
            foreach (var t in targets)
                if (!t.Key.m_Destroyed && t.Key.m_OnState) Call(t.Key, t.Value);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.ToArray())
            {
                if (call.Frame >= FrameCount || Time + 1e-6 < call.At) continue;
                Invokes.Remove(call);
                if (call.Owner.m_Destroyed) continue;
                MethodInfo m = FindMethod(call.Owner.GetType(), call.Method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                else Call(call.Owner, m);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invokes.Add(new InvokeCall { Owner = owner, Method = method, At = Time + delay, Frame = FrameCount });
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>A parameterless instance method of that name, public or not, declared by the class or a base below MonoBehaviour.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue(type, out var byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
                if (byName.TryGetValue(name, out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    found = t.GetMethod(name, InstanceAll, null, Type.EmptyTypes, null);
                    if (found != null && !found.IsGenericMethodDefinition) break;
                    found = null;
                }
                byName[name] = found;
                return found;
            }
        }

        /// <summary>Calls a message; an exception is logged (as Unity does) and the loop goes on.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m)
        {
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return null;
        }

        static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m);
        }

        // ---------------------------------------------------------------- activation and lifecycle

        internal static void UpdateActivation(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.m_Destroyed) return;
                UpdateBehaviour(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject is not null) UpdateActivation(child.m_GameObject);
        }

        /// <summary>Brings one component in line with its object's state: Awake once live, OnEnable/OnDisable on changes.</summary>
        internal static void UpdateBehaviour(Component c)
        {
            if (c is Animator animator) animator.UpdatePlaying();
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject is null || mb.m_GameObject.m_Destroying) return;
            GameObject go = mb.m_GameObject;
            bool live = go.IsLive;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
                if (mb.m_Destroyed || go.m_Destroying) return;
                live = go.IsLive;
            }
            bool on = live && mb.m_Enabled;
            if (on && !mb.m_OnState)
            {
                mb.m_OnState = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    StartQueue.Add(mb);
                }
                CallMessage(mb, "OnEnable");
            }
            else if (!on && mb.m_OnState)
            {
                mb.m_OnState = false;
                CallMessage(mb, "OnDisable");
            }
            if (!go.IsLive) StopCoroutines(mb);
        }

        // ---------------------------------------------------------------- destroy

        internal static void DestroyNow(Object o)
        {
            if (Object.IsDead(o)) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c) DestroyComponent(c);
            else o.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject is not null) Collect(child.m_GameObject, all);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all) g.m_Destroying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_OnState)
                    {
                        mb.m_OnState = false;
                        CallMessage(mb, "OnDisable");
                    }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
                Objects.Remove(g);
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent is not null) parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnState)
                {
                    mb.m_OnState = false;
                    CallMessage(mb, "OnDisable");
                }
                if (mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
                StopCoroutines(mb);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject is not null) c.m_GameObject.m_Components.Remove(c);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        /// <summary>Runs a coroutine until its next wait; a nested IEnumerator runs in place, its parent goes on when it ends.</summary>
        static void Step(Coroutine co)
        {
            co.m_Wait = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_WaitFrame = FrameCount;
                if (current is WaitForSeconds w) co.m_ResumeAt = Time + w.m_Seconds;
                return;
            }
        }

        static bool ReadyAfterUpdate(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            if (w is Coroutine other) return other.m_Done;
            if (co.m_WaitFrame >= FrameCount) return false;
            if (w is WaitForSeconds) return Time + 1e-6 >= co.m_ResumeAt;
            if (w is WaitUntil until) return until.m_Predicate();
            if (w is WaitWhile whilst) return !whilst.m_Predicate();
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.IsLive)
                {
                    co.m_Done = true;
                    continue;
                }
                bool go;
                try
                {
                    go = ready(co);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.m_Done = true;
                    continue;
                }
                if (go) Step(co);
            }
            Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.m_Destroyed && !go.m_Asset && go.m_Transform.m_Parent is null && go.m_Scene != PersistentSceneName)
                    DestroyGameObject(go);
            // Loading only clears the old scene's root objects and changes the active scene's
            // name; no objects are created from the named scene. Unity builds the scene's objects,
            // calling their Awake and OnEnable, before sceneLoaded fires.
            ActiveScene = name;
            SceneManager.RaiseSceneLoaded(new Scene(name), LoadSceneMode.Single);
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source is null && original is Component comp) source = comp.m_GameObject;
            if (source is null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);

            if (parent is not null)
            {
                root.m_Transform.m_Parent = parent;
                parent.m_Children.Add(root.m_Transform);
                if (worldPositionStays) root.m_Transform.position = source.m_Transform.position;
            }
            if (setPose)
            {
                root.m_Transform.position = position;
                root.m_Transform.m_Rotation = rotation;
            }
            root.m_Scene = parent is null ? ActiveScene : parent.RootScene();
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all)
            {
                g.m_Asset = false;
                Objects.Add(g);
            }
            UpdateActivation(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            RectTransform from = source.m_Transform, to = go.m_Transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalScale = from.m_LocalScale;
            to.m_Rotation = from.m_Rotation;
            to.m_SizeDelta = from.m_SizeDelta;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = to;
                to.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        /// <summary>Engine components copy all their fields; project components copy the fields Unity serializes
        /// (public or [SerializeField]); references into the cloned hierarchy point at the clones, and so do the
        /// listeners of copied UnityEvents whose target is in it.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(InstanceAll))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
        }

        /// <summary>The field types Unity serializes: primitives, enums, strings, Objects, engine types, [Serializable] project
        /// types, and one-dimensional arrays and lists of them. Others (delegates, dictionaries...) keep the new object's value.</summary>
        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return true;
            return t.Assembly != typeof(object).Assembly && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Events.UnityEventBase ev)
                return ev.Copy(d => d.Target is Object target && map.TryGetValue(target, out Object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d);
            if (value is Array array)
            {
                if (array.Rank != 1) return array.Clone();
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An instance of a [Serializable] project class is returned as the same object, so the
            // original and the clone share it. Unity's Instantiate gives the clone its own copy of
            // such serialized data.
            return value;
        }

        /// <summary>What Resources hands out is a prefab asset: it leaves the live scene (no messages, not found, kept across scene loads).</summary>
        internal static void MakeAsset(GameObject go)
        {
            if (go.m_Asset && go.m_Transform.m_Parent is null) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all) Objects.Remove(g);
            Transform parent = go.m_Transform.m_Parent;
            if (parent is not null) parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            go.m_Asset = true;
            UpdateActivation(go);
        }

        /// <summary>A blank asset of the type: a GameObject prefab (with the component when a component type is asked), or a plain instance.</summary>
        internal static Object CreateBlankAsset(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object)) return null;
            if (type == typeof(GameObject)) return new GameObject(name, false);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, false);
                return go.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---------------------------------------------------------------- serialized fields

        static bool IsEngineObjectType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t);
        }

        internal static void FillSerializedFields(Component c)
        {
            if (c is null) return;
            for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceAll))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1 && IsEngineObjectType(ft.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsEngineObjectType(ft.GetGenericArguments()[0]))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (IsEngineObjectType(ft))
                    {
                        Object blank = CreateBlankForField(c, ft, f.Name);
                        if (!(blank is null)) f.SetValue(c, blank);
                    }
                }
            }
        }

        static Object CreateBlankForField(Component owner, Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                if (owner.m_GameObject is not null) go.m_Transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
                return go.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null) DestroyGameObject(go);
            Objects.Clear();
            PendingDestroy.Clear();
            StartQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            AsyncOps.Clear();
            ActiveScene = "";
            PendingScene = null;
            FrameCount = 0;
            Time = 0;
            DeltaTime = EngineHost.FrameDelta;
            PlayerPrefs.ClearCache();
            EngineHost.OpenedUrls.Clear();
            EngineHost.PlayedMovies.Clear();
            EngineHost.QuitRequested = false;
        }
    }

    // ---------------------------------------------------------------- yield instructions

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal double m_ResumeAt;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    /// <summary>
    /// Unity's WaitUntil and WaitWhile derive from CustomYieldInstruction and are IEnumerators.
    /// These are plain classes that only the frame loop checks, once per frame after Update.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no completed event and no priority. isDone turns
    /// true only in the frame the scene load runs.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal float m_Progress;
        internal bool m_Done;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get { return m_Progress; } }
        public bool isDone { get { return m_Done; } }
    }
}
