// Stand-in for the engine (UnityEngine): objects, game objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public string name { get { return NameOf(); } set { SetName(value); } }
        internal virtual string NameOf() => objName;
        internal virtual void SetName(string value) => objName = value;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { if (!(obj is null)) Engine.pendingDestroy.Add(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) { if (!(obj is null)) obj.DestroyNow(); }
        internal virtual void DestroyNow() => destroyed = true;

        /// <summary>
        /// A child here marks its root to be kept, unlike Unity, which keeps only root objects and
        /// warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>
        /// A component passed in is copied alone here, still pointing at the same gameObject and
        /// attached to nothing, unlike Unity, which copies the component's whole game object and
        /// returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.CloneObject();
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)original.CloneObject();
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        internal virtual Object CloneObject() { Object o = (Object)MemberwiseClone(); o.name = name + "(Clone)"; return o; }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        /// <summary>
        /// Only components are searched, so asking for GameObject finds nothing here, unlike Unity,
        /// which also returns active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray<Object>();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        public int layer;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.gameObjects.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        GameObject(bool bare) { }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!was && activeInHierarchy) Engine.Awaken(this);
            if (was && !activeInHierarchy) Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!Engine.building && activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal HashSet<Transform> GetComponentsInTree()
        {
            var set = new HashSet<Transform> { transform };
            foreach (Transform child in transform) set.UnionWith(child.gameObject.GetComponentsInTree());
            return set;
        }

        /// <summary>
        /// A path starting with a slash splits into an empty first name and matches nothing here,
        /// unlike Unity, where the leading slash limits the search to root objects.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.gameObjects.ToArray())
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, true);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, false);
        void SendMessage(string methodName, object value, bool noArg)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Engine.Call(c, m, noArg ? null : value);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            Engine.routines.RemoveAll(r => r.owner.destroyed);
            Engine.gameObjects.Remove(this);
            Engine.components.RemoveAll(c => c.destroyed);
        }

        // Copies the whole tree; references into the tree point at the copies.
        internal override Object CloneObject()
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(this, null, map);
            copy.name = name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c && !(c is Transform)) Engine.RemapFields(c, map);
            if (!Engine.building && copy.activeInHierarchy) Engine.Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(true) { activeSelfFlag = src.activeSelfFlag, layer = src.layer, tag = src.tag };
            go.name = src.name;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy = c.CopyComponent();
                if (c is Transform) go.transform = (Transform)copy;
                go.Attach(copy);
                map[c] = copy;
            }
            Engine.gameObjects.Add(go);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override string NameOf() => go?.name ?? base.NameOf();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        internal override void DestroyNow()
        {
            destroyed = true;
            go?.components.Remove(this);
            Engine.components.Remove(this);
            Engine.routines.RemoveAll(r => r.owner == (object)this);
        }
        internal virtual Component CopyComponent() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override Component CopyComponent()
        {
            Transform t = GetType() == typeof(RectTransform) ? new RectTransform() : new Transform();
            t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
            if (this is RectTransform r) { var rt = (RectTransform)t; rt.anchorMin = r.anchorMin; rt.anchorMax = r.anchorMax; rt.pivot = r.pivot; }
            return t;
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            if (!wasActive && gameObject.activeInHierarchy) Engine.Awaken(gameObject);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These start at zero here, unlike Unity, where a new RectTransform has its anchors and
        /// pivot at the middle, (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMin, anchorMax, pivot;
        /// <summary>
        /// This reads and writes the local x and y, unlike Unity, where it is measured from the
        /// point the anchors set, so it differs from the local position whenever that point is not
        /// the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CopyComponent()
        {
            var c = (MonoBehaviour)base.CopyComponent();
            c.awoken = c.started = false;
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // A name with no such method throws a NullReferenceException here, unlike Unity, which
            // logs an error and starts nothing.
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.Run(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == (object)this && r.name == methodName);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == (object)this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, name = methodName, at = Time.time + time });
    }

    public class Coroutine { }
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
