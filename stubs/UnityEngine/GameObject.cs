// Stand-in for the Unity engine's GameObject (UnityEngine), for running the game's scripts off-engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool registered;
        internal bool findable;
        internal bool template;
        readonly Transform mTransform;

        // Creates an active object in the scene.
        public GameObject(string name) : this(name, false)
        {
            Engine.Register(this, true);
        }

        public GameObject() : this("New Game Object")
        {
        }

        internal GameObject(string name, bool unused)
        {
            this.name = name;
            activeSelf = true;
            mTransform = new Transform();
            mTransform.gameObject = this;
            components.Add(mTransform);
            Engine.allObjects.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = mTransform.parent;
                return activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            Transform p = mTransform.parent;
            bool parentActive = p == null || p.gameObject.activeInHierarchy;
            activeSelf = value;
            if (parentActive)
                Propagate(this, value);
        }

        static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb))
                    continue;
                if (active)
                    Engine.Wake(mb);
                else if (mb.enabled)
                {
                    mb.StopAllCoroutines();
                    Engine.CallMessage(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.mTransform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject, active);
        }

        // Finds the active object of that name; an inactive one of that name if no active one;
        // otherwise makes a blank placeholder of that name in the scene (the missing scene's object).
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in Engine.scene)
            {
                if (!go.findable || go.destroyed || go.name != name)
                    continue;
                if (go.activeInHierarchy)
                    return go;
                if (inactive == null)
                    inactive = go;
            }
            // Unity's Find returns only an active object and gives null when none matches; this
            // stub can instead return an inactive object or create and register a new object with
            // that name.
            return inactive ?? new GameObject(name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Attaches; a script's null public fields of stand-in types get placeholders; on an active object
        // Awake then OnEnable run now, on an inactive one when it is first activated (as in Unity).
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            // Unity's AddComponent leaves such fields null; only this stub fills them.
            if (!Engine.IsStandIn(componentType))
                FillPlaceholders(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                Engine.Wake(mb);
            return c;
        }

        // Null public fields of stand-in types get blank placeholders, as a scene's references would.
        static void FillPlaceholders(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || !typeof(Object).IsAssignableFrom(t) || !Engine.IsStandIn(t) || f.GetValue(c) != null)
                    continue;
                object value = null;
                if (t == typeof(GameObject))
                    value = Engine.Placeholder(f.Name);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    if (!t.IsAbstract && t != typeof(Transform))
                        value = Engine.Placeholder(f.Name).AddComponent(t);
                    else if (t == typeof(Transform))
                        value = Engine.Placeholder(f.Name).transform;
                }
                else if (t.IsAssignableFrom(typeof(Texture2D)))
                    value = new Texture2D(0, 0) { name = f.Name };
                else if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    Object o = (Object)Activator.CreateInstance(t);
                    o.name = f.Name;
                    value = o;
                }
                if (value != null)
                    f.SetValue(c, value);
            }
        }

        // The attached T; for a stand-in type not yet attached, a blank one is attached; for a game script, null.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            Type type = typeof(T);
            // Unity's GetComponent never attaches anything and gives null when no component of
            // that type is attached.
            if (typeof(Component).IsAssignableFrom(type) && Engine.IsStandIn(type) && !type.IsAbstract)
                return (T)(object)AddComponent(type);
            return default(T);
        }

        // By class name; a stand-in type not yet attached is attached.
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type && !c.destroyed)
                        return c;
            Type standIn = Engine.FindStandInType(type);
            return standIn != null ? AddComponent(standIn) : null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }

        // Self and all active descendants, depth-first.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy || go.destroyed)
                return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            foreach (Transform child in go.mTransform.children)
                CollectInChildren(child.gameObject, list);
        }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, value, true, options);
        }
    }
}
