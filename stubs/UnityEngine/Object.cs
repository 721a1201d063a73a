// Stand-in for the Unity engine's base Object (UnityEngine.Object): names, Destroy, Instantiate and Unity's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool destroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        // Destroys at the end of the frame (Engine.Step); a GameObject takes its children along.
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
                Engine.pendingDestroy.Add(obj);
        }

        // Clones a GameObject with its children, components and field values; a component clones its object.
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return CloneTree(go, out _);
            if (original is Component c)
            {
                CloneTree(c.gameObject, out Dictionary<Object, Object> map);
                return map[c];
            }
            // A null original throws NullReferenceException here, whereas Unity's Instantiate
            // throws ArgumentException for a null object.
            return original.MemberwiseCloneObject();
        }

        internal Object MemberwiseCloneObject()
        {
            Object o = (Object)MemberwiseClone();
            o.destroyed = false;
            return o;
        }

        static GameObject CloneTree(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            List<GameObject> objects = new List<GameObject>();
            List<Component> clones = new List<Component>();
            GameObject root = CloneObject(original, null, map, objects, clones);
            root.name = original.name + "(Clone)";

            foreach (Component c in clones)
                RemapFields(c, map);
            foreach (GameObject go in objects)
                Engine.Register(go, true);
            foreach (Component c in clones)
                if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                    Engine.Wake(mb);
            return root;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> objects, List<Component> clones)
        {
            GameObject go = new GameObject(src.name, false);
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.SetParentInternal(parent);
            objects.Add(go);

            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                Component clone;
                if (Engine.IsStandIn(c.GetType()))
                {
                    clone = (Component)c.MemberwiseCloneObject();
                    if (clone is MonoBehaviour mb)
                        mb.started = mb.awoken = false;
                }
                else
                {
                    // A script copy gets its constructor's values, then the serialized (public) fields, as in Unity.
                    clone = (Component)Activator.CreateInstance(c.GetType());
                    for (Type t = c.GetType(); t != null && !Engine.IsStandIn(t); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                            if (serialized && !f.IsInitOnly)
                                f.SetValue(clone, f.GetValue(c));
                        }
                    }
                }
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
                clones.Add(clone);
            }
            foreach (Transform child in src.transform.children)
                CloneObject(child.gameObject, go.transform, map, objects, clones);
            return go;
        }

        // Points references into the original hierarchy at their clones; arrays and lists are copied.
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly)
                        continue;
                    object v = f.GetValue(c);
                    if (v is Object || v is Array || (v is IList && v.GetType().IsGenericType))
                        f.SetValue(c, Remap(v, map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object r) ? r : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }

        static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
                return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && !IsAlive(this));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity's ToString puts the namespace-qualified type in the brackets, such as "Cube
            // (UnityEngine.GameObject)"; this stub uses the bare type name, giving "Cube
            // (GameObject)".
            return name + " (" + GetType().Name + ")";
        }
    }
}
