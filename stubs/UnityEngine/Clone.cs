// Stand-in for the Unity engine (UnityEngine): Instantiate, which clones a hierarchy with its components and serialized values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // The fields Unity keeps for a type: public or [SerializeField], not [NonSerialized], of a type it can hold.
        // The engine's own types keep every field that is not [NonSerialized].
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (engine ? true : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Holdable(f.FieldType)) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        internal static bool Holdable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Holdable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Holdable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsSerializable;
        }

        // The type made for a field or a GetComponent call whose type is abstract.
        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            if (t == typeof(Graphic) || t == typeof(MaskableGraphic)) return typeof(Image);
            if (t == typeof(Texture)) return typeof(Texture2D);
            return t;
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, map);
                return copy;
            }
            Engine.suspended++;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) { root.transform.parentTf = parent; parent.children.Add(root.transform); }
                else Engine.roots.Add(root);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { Engine.suspended--; }
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false)
            {
                active = src.active, layer = src.layer, tag = src.tag, fromScene = src.fromScene, blank = src.blank
            };
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parentTf = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components.Where(c => !c.destroyed && !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                Engine.Register(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList()) CloneTree(child.go, go.transform, map);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone, while Unity's serializer gives a null field of
            // a serializable class a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (!t.IsSerializable || v is Delegate) return v;
            // Nested serializable objects are copied with no depth limit, so a reference cycle
            // recurses without end; Unity stops serializing at a depth of ten.
            object result = Activator.CreateInstance(t, true);
            CopyFields(v, result, map);
            return result;
        }
    }
}
