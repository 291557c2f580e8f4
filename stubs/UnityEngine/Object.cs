// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform, RectTransform): plain objects that keep the state the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public HideFlags hideFlags;

        // Unity's null rules: a destroyed object equals null and is false.
        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object u ? this == u : o == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        // A registered prefab builds a fresh copy; a material is copied.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, the copy comes from the registered builder and not from the original's
            // current state, so changes made to the original are lost. Anything else throws, where
            // Unity would clone it.
            if (original is GameObject g && g.build != null)
            {
                return g.build() as T;
            }
            if (original is Component c && c.gameObject.build != null)
            {
                return c.gameObject.build().GetComponent(c.GetType()) as T;
            }
            if (original is Material m)
            {
                return new Material(m) as T;
            }
            throw new ArgumentException("The stand-in instantiates registered prefabs and materials only");
        }

        public static void Destroy(Object o)
        {
            if (o)
            {
                Engine.destroyQueue.Add(o);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o is Component c ? c.gameObject : o as GameObject;
            // This marks the root even when given a child, unlike Unity, which keeps only root
            // objects and does nothing for a child.
            go.transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal bool active = true, keep;
        internal Func<GameObject> build;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            // Of the given types, only RectTransform is used and the rest are ignored, unlike
            // Unity, which adds each one as a component.
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake is sent, to behaviours that have not had it yet; unlike Unity, there is
            // no OnEnable or OnDisable.
            if (value && activeInHierarchy)
            {
                Wake();
            }
        }

        internal void Wake()
        {
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Engine.Send(b, "Awake");
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Wake();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                b.awoken = true;
                Engine.Send(b, "Awake");
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Unity's messages: every behaviour of an active object that has the method gets the call.
        public void SendMessage(string method, object value = null)
        {
            if (activeInHierarchy)
            {
                foreach (var b in components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(b, method, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public void SendMessage(string method, object value = null)
        {
            gameObject.SendMessage(method, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = method, due = Time.time + time });
        }
    }

    // Positions are plain: a world position is the parent's world position plus the local one.
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// This rotation stands on its own, so turning a parent neither moves nor turns its
        /// children, unlike Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // The parent's rotation and scale are ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parent = p;
            if (p == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent == null ? Engine.roots.IndexOf(gameObject) : parent.children.IndexOf(this);
        }

        // A path of child names joined by "/".
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            // The rect is always centred on the pivot, unlike Unity, where it depends on the pivot
            // and anchors.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
