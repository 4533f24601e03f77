// Stand-in for the Unity engine (not rebuilt): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        internal static bool IsDead(Object o) { return o is null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsDead(x), yNull = IsDead(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsDead(exists); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_Destroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false, false, default(Vector3), default(Quaternion));
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, parent, worldPositionStays, false, default(Vector3), default(Quaternion));
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, false, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (IsDead(obj)) return;
            if (!Engine.PendingDestroy.Contains(obj)) Engine.PendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is not passed on, whereas Unity refuses to destroy an asset
            // unless that flag is true.
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.m_GameObject;
            if (go is null) return;
            if (go.m_Transform.m_Parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = Engine.PersistentSceneName;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            return all.Length > 0 ? (T)all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;   // on a root: a prefab asset outside every scene (it and its children never wake)
        internal bool m_Destroying;
        internal string m_Scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                m_Scene = Engine.ActiveScene;
                Engine.Objects.Add(this);
            }
            else m_Asset = true;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p is null || p.m_GameObject is null || p.m_GameObject.activeInHierarchy;
            }
        }

        // Live = not destroyed, active in the hierarchy, under a scene root (not a prefab asset).
        internal bool IsLive
        {
            get
            {
                if (m_Destroyed) return false;
                for (GameObject g = this; ; )
                {
                    if (!g.m_ActiveSelf) return false;
                    Transform p = g.m_Transform.m_Parent;
                    if (p is null || p.m_GameObject is null) return !g.m_Asset;
                    g = p.m_GameObject;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.UpdateActivation(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is added; Unity also adds the
                // second and third types it can name.
                Type needed = req.m_Type0;
                if (needed != null && GetComponent(needed) is null) AddComponent(needed);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.UpdateBehaviour(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                T found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectComponents(list, includeInactive);
            return list.ToArray();
        }

        void CollectComponents<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.CollectComponents(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (go is null || !go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in Engine.Objects.ToArray())
                {
                    if ((name[0] == '/' && go.m_Transform.m_Parent is not null) || !go.IsLive || go.name != rootName) continue;
                    if (slash < 0) return go;
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t is not null && t.m_GameObject.IsLive) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.Objects.ToArray())
                if (go.IsLive && go.name == name) return go;
            return null;
        }

        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var m = Engine.FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Engine.Call(mb, m);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject is null ? this as Transform : m_GameObject.m_Transform; } }

        internal override string GetName() { return m_GameObject is null ? base.GetName() : m_GameObject.name; }
        internal override void SetName(string value)
        {
            if (m_GameObject is null) base.SetName(value); else m_GameObject.name = value;
        }

        public T GetComponent<T>() { return m_GameObject is null ? default(T) : m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject is null ? default(T) : m_GameObject.GetComponentInChildren<T>(includeInactive);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject is null ? new T[0] : m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
        public T GetComponentInParent<T>() { return m_GameObject is null ? default(T) : m_GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.UpdateBehaviour(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject is not null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnState, m_Started, m_StartQueued;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine is not null && routine.m_Owner == (object)this) routine.m_Done = true;
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal Quaternion m_Rotation;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 position
        {
            // World position is the parent's world position plus the local position, so the
            // parent's rotation and scale are ignored, unlike Unity.
            get { return m_Parent is null ? m_LocalPosition : Vector3.Add(m_Parent.position, m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : Vector3.Sub(value, m_Parent.position); }
        }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// rotation has no setter here, and eulerAngles and Rotate change nothing, unlike Unity,
        /// where they turn the transform.
        /// </summary>
        public Quaternion rotation { get { return m_Rotation; } }
        public Vector3 eulerAngles { set { } }

        public void Rotate(Vector3 eulers) { }

        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                    if (child.name == part) { next = child; break; }
                if (next is null) return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent is null) return;
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; t is not null; t = t.m_Parent)
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of '" + name + "' to itself or one of its children.");
                    return;
                }
            Vector3 world = position;
            string scene = RootScene();
            if (m_Parent is not null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is not null) p.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (m_GameObject is not null)
            {
                if (p is null) m_GameObject.m_Scene = scene;
                Engine.UpdateActivation(m_GameObject);
            }
        }

        internal string RootScene()
        {
            Transform t = this;
            while (t.m_Parent is not null) t = t.m_Parent;
            return t.m_GameObject is null ? Engine.ActiveScene : t.m_GameObject.m_Scene;
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta;

        public RectTransform() { }

        /// <summary>
        /// This is just localPosition's x and y, so anchors and pivot play no part, unlike Unity,
        /// where it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        // Anchors at one point and pivot in the middle: the offsets are the edges around anchoredPosition.
        public Vector2 offsetMin
        {
            get { Vector2 p = anchoredPosition; return new Vector2(p.x - m_SizeDelta.x / 2f, p.y - m_SizeDelta.y / 2f); }
            set { SetEdges(value, offsetMax); }
        }
        public Vector2 offsetMax
        {
            get { Vector2 p = anchoredPosition; return new Vector2(p.x + m_SizeDelta.x / 2f, p.y + m_SizeDelta.y / 2f); }
            set { SetEdges(offsetMin, value); }
        }
        void SetEdges(Vector2 min, Vector2 max)
        {
            m_SizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            anchoredPosition = new Vector2((min.x + max.x) / 2f, (min.y + max.y) / 2f);
        }

        /// <summary>
        /// Always centred on the transform's origin, where Unity shifts the rect by the pivot,
        /// which this stub does not have.
        /// </summary>
        public Rect rect { get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            // Corners come from the world position and sizeDelta alone, with the pivot taken as
            // centred and scale and rotation ignored, unlike Unity; the order, bottom-left,
            // top-left, top-right, bottom-right, is Unity's.
            Vector3 p = position;
            float hw = m_SizeDelta.x / 2f, hh = m_SizeDelta.y / 2f;
            fourCornersArray[0] = new Vector3(p.x - hw, p.y - hh, p.z);
            fourCornersArray[1] = new Vector3(p.x - hw, p.y + hh, p.z);
            fourCornersArray[2] = new Vector3(p.x + hw, p.y + hh, p.z);
            fourCornersArray[3] = new Vector3(p.x + hw, p.y - hh, p.z);
        }
    }
}
