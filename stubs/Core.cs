// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour) and its player loop: a virtual clock that the host advances runs
// coroutines and Invoke calls in time order. Only what the game's scripts call, plus the few
// members the host needs to drive it. Not Unity: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        // Deep-copies a GameObject with its children and components; a component is copied with its GameObject.
        public static T Instantiate<T>(T original) where T : Object
        {
            // The clone keeps the original's name here, while Unity appends "(Clone)" to the
            // clone's name.
            GameObject go = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = go.CloneTree(null, map);
            foreach (object copy in map.Values)
            {
                if (copy is Component c && !(c is Transform))
                {
                    c.Remap(map);
                }
            }
            clone.Activate();
            return (T)map[original];
        }

        /// <summary>
        /// Here the object is flagged as destroyed at once, and a GameObject is unparented at once,
        /// with no OnDisable or OnDestroy call. Unity waits until the end of the current frame to
        /// destroy it and calls those methods.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                go.MarkDestroyed();
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        // Objects of the loaded scene; prefab templates are not part of it.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        public static bool loading;

        public string tag = "Untagged";
        public bool isPrefab;
        internal bool self = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("GameObject", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            scene.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return self; }
        }

        public bool activeInHierarchy
        {
            get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null)
                {
                    t = t.parent;
                }
                return !destroyed && !t.gameObject.isPrefab;
            }
        }

        public void SetActive(bool value)
        {
            if (self == value)
            {
                return;
            }
            // Deactivating only clears the flag here, with no OnDisable call, while Unity calls
            // OnDisable on the object's enabled scripts.
            self = value;
            if (value)
            {
                Activate();
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        // Calls that method, private ones included, on every script of this object that has it.
        public void SendMessage(string methodName)
        {
            // When no script has the method, nothing happens here, while Unity's default options
            // log an error for a message with no receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Send(methodName);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The new script gets no Awake or OnEnable here, while Unity calls both at once when the
        /// object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponentOfType(req.type) == null)
                {
                    AddComponent(req.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        Component GetComponentOfType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws a
            // UnityException.
            foreach (GameObject go in scene)
            {
                if (go.tag == tag && go.activeInHierarchy && go.InScene)
                {
                    return go;
                }
            }
            return null;
        }

        public static List<GameObject> SceneObjects()
        {
            scene.RemoveAll(go => go.destroyed);
            return new List<GameObject>(scene);
        }

        // Unloads the scene: every object destroyed, every scheduled call dropped.
        public static void ClearScene()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            scene.Clear();
            Clock.Reset();
        }

        // Awake (and OnEnable) now, Start queued, for each component that is active and not yet awake.
        public void Activate()
        {
            if (loading || !activeInHierarchy || !InScene)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    mb.Send("Awake");
                    Clock.QueueStart(mb);
                }
                if (c is MonoBehaviour m)
                {
                    m.Send("OnEnable");
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Activate();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(name, transform is RectTransform);
            go.tag = tag;
            go.self = self;
            map[this] = go;
            Transform t = go.transform;
            t.localPosition = transform.localPosition;
            t.localScale = transform.localScale;
            t.localRotation = transform.localRotation;
            if (transform is RectTransform rt)
            {
                ((RectTransform)t).sizeDelta = rt.sizeDelta;
            }
            map[transform] = t;
            for (int i = 1; i < components.Count; i++)
            {
                Component copy = components[i].Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[components[i]] = copy;
            }
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(t, map);
            }
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour mb)
            {
                mb.awoken = false;
            }
            return c;
        }

        // After a copy: references into the copied hierarchy point at the copies; lists and arrays are copied.
        internal void Remap(Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v == null || f.Name == "gameObject")
                    {
                        continue;
                    }
                    if (map.TryGetValue(v, out object mapped))
                    {
                        f.SetValue(this, mapped);
                    }
                    else if (v is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            object e = copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object me))
                            {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(this, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            copy.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
                        }
                        f.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal MethodInfo Find(string method)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal void Send(string method)
        {
            MethodInfo m = Find(method);
            if (m != null)
            {
                Invoker.Call(() => m.Invoke(this, null));
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Step();
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Find(methodName);
            Clock.Schedule(time, this, methodName, () =>
            {
                if (!destroyed)
                {
                    m.Invoke(this, null);
                }
            });
        }

        public bool IsInvoking(string methodName)
        {
            return Clock.IsInvoking(this, methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Clock.Cancel(this, methodName);
        }
    }

    // Unity calls lifecycle methods and invokes by reflection; the host sees the script's own exception.
    internal static class Invoker
    {
        internal static void Call(Action a)
        {
            try
            {
                a();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs to the next yield; a coroutine stops with its object's deactivation, as in Unity.
        internal void Step()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!routine.MoveNext())
            {
                return;
            }
            // Any yielded value other than WaitForSeconds, a nested Coroutine included, waits one
            // fixed 0.02-second frame here. Unity waits for a yielded Coroutine to finish, and its
            // frames vary in length.
            float delay = routine.Current is WaitForSeconds w ? w.seconds : Clock.frame;
            Clock.Schedule(delay, owner, null, Step);
        }
    }

    // The virtual clock the host advances. Due coroutines and invokes run in time order.
    public static class Clock
    {
        public const float frame = 0.02f;
        public static float time;
        static long sequence;
        static readonly List<(float due, long seq, MonoBehaviour owner, string name, Action act)> queue = new List<(float, long, MonoBehaviour, string, Action)>();
        static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();

        internal static void Schedule(float delay, MonoBehaviour owner, string name, Action act)
        {
            queue.Add((time + Math.Max(delay, 0f), sequence++, owner, name, act));
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            starts.Add(mb);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return queue.Exists(q => q.owner == owner && q.name == name);
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            queue.RemoveAll(q => ReferenceEquals(q.owner, owner) && q.name == name);
        }

        public static bool Pending
        {
            get { return queue.Count > 0; }
        }

        // Start of each newly awake component, before the next frame.
        public static void RunStarts()
        {
            while (starts.Count > 0)
            {
                MonoBehaviour mb = starts[0];
                starts.RemoveAt(0);
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.Send("Start");
                }
            }
        }

        // Advances the clock by seconds, running what falls due; stops early when stop() says so.
        public static void Advance(float seconds, Func<bool> stop = null)
        {
            float end = time + seconds;
            RunStarts();
            while (queue.Count > 0 && (stop == null || !stop()))
            {
                int next = 0;
                for (int i = 1; i < queue.Count; i++)
                {
                    if (queue[i].due < queue[next].due || (queue[i].due == queue[next].due && queue[i].seq < queue[next].seq))
                    {
                        next = i;
                    }
                }
                if (queue[next].due > end)
                {
                    break;
                }
                var item = queue[next];
                queue.RemoveAt(next);
                time = Math.Max(time, item.due);
                Invoker.Call(item.act);
                RunStarts();
            }
            time = Math.Max(time, end);
        }

        // Runs until nothing is pending, at most max seconds of game time.
        public static void RunUntilIdle(float max)
        {
            float end = time + max;
            RunStarts();
            while (queue.Count > 0)
            {
                float due = float.MaxValue;
                foreach (var q in queue)
                {
                    due = Math.Min(due, q.due);
                }
                if (due > end)
                {
                    break;
                }
                Advance(due - time);
            }
        }

        public static void Reset()
        {
            queue.Clear();
            starts.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public new string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentT == null ? new Vector3(1, 1, 1) : parentT.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        /// <summary>
        /// Position and lossyScale here ignore rotation, while Unity's world position also applies
        /// each parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parentT == null)
                {
                    return localPosition;
                }
                Vector3 s = parentT.lossyScale;
                Vector3 p = parentT.position;
                return new Vector3(p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
            }
            set
            {
                localPosition = ToLocal(value, parentT);
            }
        }

        static Vector3 ToLocal(Vector3 world, Transform parent)
        {
            if (parent == null)
            {
                return world;
            }
            Vector3 s = parent.lossyScale;
            Vector3 p = parent.position;
            return new Vector3(Div(world.x - p.x, s.x), Div(world.y - p.y, s.y), Div(world.z - p.z, s.z));
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// With worldPositionStays, only position and scale are kept here, while Unity also keeps
        /// the world rotation.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                localPosition = ToLocal(world, p);
                Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
