// Stand-in for the Unity engine: objects, components and transforms, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = source.CloneTree(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Write("Instantiate " + source.name + " at " + position);
            if (original is Component) return copy.GetComponent(original.GetType());
            return copy;
        }

        public static void Destroy(Object o)
        {
            if (o) Host.toDestroy.Add(o);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.SceneComponents().FirstOrDefault(type.IsInstanceOfType);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Host.SceneComponents().Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && !prefab) Host.newBehaviours.Add(b);
        }

        /// <summary>Adds a component, its serialized fields filled as the inspector would leave them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Serialization.Fill(c);
            Attach(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        }

        public void SendMessage(string methodName, object value = null)
        {
            Host.Write("SendMessage " + methodName + (value != null ? "(" + value + ")" : "") + " to " + name);
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && Host.Call(mb, methodName, value, true)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            bool root = map == null;
            map = map ?? new Dictionary<Object, Object>();
            GameObject copy = new GameObject(name) { tag = tag };
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                map[c] = cc;
                copy.Attach(cc);
                if (cc is Transform t) { copy.transform = t; t.children = new List<Transform>(); }
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParentLocal(copy.transform);
            if (root)
                foreach (Component cc in map.Values.OfType<Component>())
                    Serialization.Remap(cc, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return (Renderer)gameObject.GetComponent(typeof(Renderer)); } }
        public AudioSource audio { get { return (AudioSource)gameObject.GetComponent(typeof(AudioSource)); } }
        public Animation animation { get { return (Animation)gameObject.GetComponent(typeof(Animation)); } }
        public Rigidbody rigidbody { get { return (Rigidbody)gameObject.GetComponent(typeof(Rigidbody)); } }
        public Collider collider { get { return (Collider)gameObject.GetComponent(typeof(Collider)); } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
        internal int guiDepth;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.time + time });
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        /// <summary>
        /// localScale is only stored here: it scales neither child positions nor collider sizes, as
        /// Unity's does.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Only the parent's position is added: the parent's rotation and scale are not applied,
        /// and rotation does not follow the parent, unlike Unity, where both do.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform != null ? parentTransform.position + localPosition : localPosition; }
            set { localPosition = parentTransform != null ? value - parentTransform.position : value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParentLocal(value);
                position = world;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Find also takes a path such as
        /// "a/b" through the hierarchy.
        /// </summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name && !c.destroyed);
        }

        internal override Component Clone()
        {
            Transform t = (Transform)base.Clone();
            t.parentTransform = null;
            return t;
        }
    }

    /// <summary>What the inspector does to a new script: serialized classes, arrays, strings and styles exist.</summary>
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        internal static void Fill(object o)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null || !f.IsPublic) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && Serializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    object v = Activator.CreateInstance(ft);
                    f.SetValue(o, v);
                    if (ft != typeof(GUIStyle)) Fill(v);
                }
            }
        }

        /// <summary>References into the copied hierarchy are pointed at the copies, as Instantiate does.</summary>
        internal static void Remap(object o, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                object v = f.GetValue(o);
                if (v is Object uo && map.TryGetValue(uo, out Object copy)) f.SetValue(o, copy);
                else if (v != null && f.FieldType.IsClass && !(v is Object) && Serializable(f.FieldType) && !f.FieldType.IsArray && f.FieldType != typeof(string) && f.FieldType.Namespace == null)
                {
                    object inner = Activator.CreateInstance(f.FieldType);
                    foreach (FieldInfo g in Fields(f.FieldType)) g.SetValue(inner, g.GetValue(v));
                    f.SetValue(o, inner);
                    Remap(inner, map);
                }
            }
        }
    }
}
