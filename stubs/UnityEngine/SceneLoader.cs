// Stand-in for the Unity engine (UnityEngine): builds a scene's objects, components and editor values from scenes/NAME.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static class SceneLoader
    {
        /// <summary>
        /// Nested serializable class instances are made to three levels here; Unity's serializer
        /// makes them to a depth of ten.
        /// </summary>
        const int MaxBlankDepth = 3;
        static readonly string[] Special = { "name", "active", "prefab", "components", "children", "type", "layer", "tag", "position", "rotation", "scale" };
        static readonly List<Action> deferred = new List<Action>();
        static Dictionary<string, Type> types;

        internal static List<GameObject> Load(string name)
        {
            var made = new List<GameObject>();
            string path = Path.Combine(AppContext.BaseDirectory, "scenes", name + ".json");
            if (!File.Exists(path))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: " + path + " is missing");
                return made;
            }
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path), options))
            {
                Engine.suspended++;
                try
                {
                    foreach (JsonElement e in doc.RootElement.GetProperty("objects").EnumerateArray())
                        made.Add(Build(e, null, "GameObject", null, 0));
                    foreach (Action a in deferred) a();
                }
                finally { deferred.Clear(); Engine.suspended--; }
            }
            return made;
        }

        static Type FindType(string name)
        {
            if (types == null)
            {
                try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (IOException) { }
                types = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in SafeTypes(a).Where(t => typeof(Component).IsAssignableFrom(t)))
                    {
                        types[t.FullName] = t;
                        if (!types.ContainsKey(t.Name)) types[t.Name] = t;
                    }
            }
            if (types.TryGetValue(name, out Type found)) return found;
            throw new InvalidDataException("No component type " + name);
        }
        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // Builds an object: its placement, the components listed, then the component of the field it was made for, and children.
        static GameObject Build(JsonElement e, Transform parent, string defaultName, Type fieldType, int depth)
        {
            string name = Str(e, "name") ?? defaultName;
            bool isPrefab = e.TryGetProperty("prefab", out JsonElement p) && p.GetBoolean();
            var go = new GameObject(name, false) { fromScene = true };
            if (parent != null && !isPrefab) { go.transform.parentTf = parent; parent.children.Add(go.transform); }
            else if (isPrefab) go.asset = true;
            else Engine.roots.Add(go);
            if (e.TryGetProperty("active", out JsonElement act)) go.active = act.GetBoolean();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            go.tag = Str(e, "tag") ?? go.tag;
            if (e.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Value(pos, typeof(Vector3), go, "position", depth);
            if (e.TryGetProperty("rotation", out JsonElement rot)) go.transform.localRotation = Quaternion.Euler((Vector3)Value(rot, typeof(Vector3), go, "rotation", depth));
            if (e.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Value(scale, typeof(Vector3), go, "scale", depth);

            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonProperty c in comps.EnumerateObject())
                {
                    Type t = FindType(c.Name);
                    Fill(go.components.FirstOrDefault(x => x.GetType() == t) ?? Add(go, t), c.Value, go, depth);
                }
            if (fieldType != null && fieldType != typeof(GameObject))
            {
                Type t = Str(e, "type") != null ? FindType(Str(e, "type")) : Clone.Concrete(fieldType);
                Fill(Add(go, t), e, go, depth);
            }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, "GameObject", null, depth);
            return go;
        }

        static Component Add(GameObject go, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            var c = (Component)Activator.CreateInstance(t);
            c.go = go;
            go.components.Add(c);
            Engine.Register(c);
            return c;
        }

        static string Str(JsonElement e, string key)
        {
            return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        // Sets the fields the file gives; fields it leaves out get Unity's defaults: "" for strings, empty arrays and
        // lists, new instances of serializable classes, and blank placeholders for objects and art.
        static void Fill(object target, JsonElement e, GameObject owner, int depth)
        {
            Type type = target.GetType();
            var given = new HashSet<string>();
            foreach (FieldInfo f in Clone.Fields(type))
            {
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(f.Name, out JsonElement v))
                {
                    given.Add(f.Name);
                    object t = target;
                    Assign(v, f.FieldType, owner, f.Name, depth, value => f.SetValue(t, value));
                }
                else if (f.GetValue(target) == null && !(Clone.IsEngineType(f.DeclaringType) && typeof(Object).IsAssignableFrom(f.FieldType)))
                {
                    object value = Default(f.FieldType, owner, f.Name, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty prop in e.EnumerateObject())
            {
                if (given.Contains(prop.Name) || Special.Contains(prop.Name)) continue;
                PropertyInfo pi = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (pi != null && pi.CanWrite && Clone.IsEngineType(pi.DeclaringType))
                    Assign(prop.Value, pi.PropertyType, owner, prop.Name, depth, value => pi.SetValue(target, value));
                else
                    Debug.LogWarning("Scene: " + type.Name + " has no field " + prop.Name);
            }
        }

        static object Default(Type t, GameObject owner, string name, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // A left-out object or component field gets a new placeholder child here, and an asset
            // field a new named instance; Unity leaves such unassigned references null.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Blank(t, owner, name, depth);
            if (typeof(Object).IsAssignableFrom(t)) return Art(t, name);
            if (!t.IsValueType && !t.IsAbstract && Clone.Holdable(t) && depth < MaxBlankDepth)
            {
                object instance = Activator.CreateInstance(t, true);
                Fill(instance, default(JsonElement), owner, depth + 1);
                return instance;
            }
            return null;
        }

        // A placeholder child for an object field the file leaves out. One made for a game script is inactive.
        static object Blank(Type t, GameObject owner, string name, int depth)
        {
            if (owner == null || depth >= MaxBlankDepth) return null;
            Transform tf = Engine.MakeBlank(name, owner.transform);
            if (t == typeof(GameObject)) return tf.go;
            Type concrete = Clone.Concrete(t);
            if (concrete.IsAbstract) return null;
            Component c = Add(tf.go, concrete);
            if (!Clone.IsEngineType(concrete)) tf.go.active = false;
            Fill(c, default(JsonElement), tf.go, depth + 1);
            return c;
        }

        static Object Art(Type t, string name)
        {
            Type concrete = Clone.Concrete(t);
            if (concrete.IsAbstract) return null;
            var art = (Object)Activator.CreateInstance(concrete);
            art.name = name;
            return art;
        }

        static void Assign(JsonElement v, Type t, GameObject owner, string name, int depth, Action<object> set)
        {
            if (v.ValueKind == JsonValueKind.String && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                string path = v.GetString();
                deferred.Add(() =>
                {
                    GameObject found = InPrefab(owner, path) ?? Engine.FindAnywhere(path);
                    if (found == null) { Debug.LogWarning("Scene: no object at " + path); return; }
                    set(t == typeof(GameObject) ? found : (object)found.GetComponent(t));
                });
                return;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                int count = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : v.GetArrayLength();
                Array array = Array.CreateInstance(elem, count);
                for (int i = 0; i < count; i++)
                {
                    int index = i;
                    string itemName = name + index;
                    if (v.ValueKind == JsonValueKind.Number) array.SetValue(Default(elem, owner, itemName, depth), i);
                    else Assign(v[i], elem, owner, itemName, depth, item => array.SetValue(item, index));
                }
                if (t.IsArray) set(array);
                else
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object item in array) list.Add(item);
                    set(list);
                }
                return;
            }
            set(Value(v, t, owner, name, depth));
        }

        // Inside a prefab, a path that starts with the prefab's name points into the prefab itself.
        static GameObject InPrefab(GameObject owner, string path)
        {
            Transform root = owner == null ? null : owner.transform.root;
            if (root == null || !root.gameObject.asset || !path.StartsWith(root.gameObject.name + "/")) return null;
            Transform found = Engine.FindPath(root, path.Substring(root.gameObject.name.Length + 1), false);
            return found == null ? null : found.gameObject;
        }

        static object Value(JsonElement v, Type t, GameObject owner, string name, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
            if (t == typeof(LayerMask)) return (LayerMask)v.GetInt32();
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
            {
                float[] n = v.ValueKind == JsonValueKind.Array
                    ? v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray()
                    : v.EnumerateObject().Select(x => (float)x.Value.GetDouble()).ToArray();
                float At(int i, float d) { return i < n.Length ? n[i] : d; }
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject go = Build(v, owner == null ? null : owner.transform, name, t, depth);
                return t == typeof(GameObject) ? go : (object)go.components.FirstOrDefault(c => t.IsInstanceOfType(c));
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object art = Art(t, v.ValueKind == JsonValueKind.String ? v.GetString() : name);
                if (v.ValueKind == JsonValueKind.Object) Fill(art, v, owner, depth);
                return art;
            }
            MethodInfo implicitOp = t.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsPrimitive);
            if (implicitOp != null)
                return implicitOp.Invoke(null, new[] { Value(v, implicitOp.GetParameters()[0].ParameterType, owner, name, depth) });
            object instance = Activator.CreateInstance(t, true);
            Fill(instance, v, owner, depth);
            return instance;
        }
    }
}
