// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a plain C# hierarchy whose lifecycle messages, coroutines and SendMessage are called
// by reflection in Unity's order. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed Object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, unlike Unity, which applies it.
            GameObject clone = original.Clone();
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position;
            Engine.roots.Add(clone);
            clone.SetLive();
            if (clone.activeSelf) clone.Wake();
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Removal happens at once and neither OnDisable nor OnDestroy is sent, unlike Unity,
            // which defers destruction until after the current Update loop and sends both.
            if (obj is GameObject go)
            {
                go.transform.Detach();
                go.Kill();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        // The first component of that type on an active object, in hierarchy order, else null.
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            if (Engine.roots.Remove(go)) Engine.kept.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // Made while the host builds a scene it is a root of that scene; otherwise it is an asset.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (Engine.building) Engine.roots.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Deactivating sends no OnDisable here, unlike Unity.
            if (!live || was == activeInHierarchy) return;
            if (value) Wake(); else Sleep();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (live && activeInHierarchy) c.Wake();
            return c;
        }

        /// <summary>
        /// A name containing '/' is matched whole here, unlike Unity, which treats it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(o => o.name == name);

        // Calls the method, public or not, on each script of this object.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed) m.Send(methodName);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal GameObject Clone()
        {
            var go = new GameObject(name) { activeSelf = activeSelf };
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            // Fields of the copied components still point at the original's objects, unlike
            // Unity's Instantiate, which remaps references inside the cloned hierarchy.
            foreach (Component c in components)
                if (!(c is Transform)) go.Attach(c.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.SetParent(go.transform);
            return go;
        }

        internal void SetLive()
        {
            live = true;
            foreach (Transform child in transform.children) child.gameObject.SetLive();
        }

        // Awake and OnEnable for each component, then the children that are active.
        internal void Wake()
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && activeInHierarchy) c.Wake();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) child.gameObject.Wake();
        }

        // Deactivation stops the coroutines of this object and its children.
        void Sleep()
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>()) m.routines.Clear();
            foreach (Transform child in transform.children) child.gameObject.Sleep();
        }

        internal void Kill()
        {
            destroyed = true;
            Sleep();
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual void Wake() { }
        internal virtual void Tick() { }
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public IEnumerator body;
            public int frame;
            public float until;
            public bool endOfFrame;
        }

        // The parameterless method of that name on the script's class or its bases, public or not.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        internal object Send(string name)
        {
            MethodInfo m = Find(GetType(), name);
            try
            {
                return m?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions from script messages propagate out of the host's call here, unlike
                // Unity, which logs them and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal override void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Send("OnEnable");
        }

        internal void StartIfNew()
        {
            if (started) return;
            started = true;
            Send("Start");
        }

        internal override void Tick()
        {
            if (started) Send("Update");
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        public void StartCoroutine(IEnumerator routine) => Run(routine);

        public void StartCoroutine(string methodName) => Run((IEnumerator)Send(methodName));

        // Runs the routine to its next yield and schedules its resumption.
        void Run(IEnumerator body)
        {
            if (!body.MoveNext()) return;
            // Only WaitForSeconds and WaitForEndOfFrame are understood, and any other yielded
            // value waits one frame, unlike Unity. WaitForSeconds also counts unscaled time here,
            // whereas Unity's waits scaled time.
            var r = new Routine { body = body, frame = Engine.frameCount, endOfFrame = body.Current is WaitForEndOfFrame };
            if (body.Current is WaitForSeconds wait) r.until = Time.now + wait.seconds;
            routines.Add(r);
        }

        internal void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.endOfFrame != endOfFrame || !routines.Contains(r)) continue;
                if (!endOfFrame && (r.frame >= Engine.frameCount || Time.now < r.until - 0.0001f)) continue;
                routines.Remove(r);
                Run(r.body);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // World position: the parents' positions added (their scale is ignored).
        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        // Keeps the world position, as Unity's default does.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Detach();
            parentTransform = newParent;
            // SetParent(null) throws here, unlike Unity, which makes the object a root.
            newParent.children.Add(this);
            position = world;
        }

        internal void Detach()
        {
            if (parentTransform is null)
            {
                Engine.roots.Remove(gameObject);
                Engine.kept.Remove(gameObject);
            }
            else parentTransform.children.Remove(this);
        }

        public void SetAsFirstSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }
    }
}
