// Stand-in for Unity's serializer and Resources folder: prefab JSON files become GameObject assets, Instantiate
// deep-copies a hierarchy, data files become TextAssets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string root;

        // The game's Resources folder: GAME_RESOURCES, else the Resources folder beside Game.csproj above the program.
        public static string Root
        {
            get
            {
                if (root != null) return root;
                root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(root) && dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) root = Path.Combine(dir.FullName, "Resources");
                return root ?? "Resources";
            }
        }

        internal static void ClearCache() { cache.Clear(); }

        // Paths are matched without regard to case, as Unity's asset lookup does.
        static string FindFile(string path, bool prefab)
        {
            string dir = Root;
            string[] parts = path.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string last = parts[parts.Length - 1];
            return Directory.GetFiles(dir).FirstOrDefault(f =>
            {
                string n = Path.GetFileName(f);
                bool isPrefab = n.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase);
                string stem = isPrefab ? n.Substring(0, n.Length - ".prefab.json".Length) : Path.GetFileNameWithoutExtension(n);
                return isPrefab == prefab && string.Equals(stem, last, StringComparison.OrdinalIgnoreCase);
            });
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path.ToLowerInvariant() + "|" + type.Name;
            if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            Object result = null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            bool wantsObject = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
            string file = wantsObject ? FindFile(path, true) : null;
            if (file != null)
            {
                GameObject go = Serializer.LoadPrefab(file);
                result = type.IsSubclassOf(typeof(Component)) ? go.GetComponent(type) : go;
            }
            else if ((file = FindFile(path, false)) != null && type.IsAssignableFrom(typeof(TextAsset)))
                result = new TextAsset(name, File.ReadAllBytes(file));
            else if (type.IsAssignableFrom(typeof(GameObject)))
            {
                // When no prefab or data file matches the path, this stub returns a new empty
                // GameObject named after the last path segment, unlike Unity, whose Resources.Load
                // returns null for a missing asset.
                Engine.buildingAsset = true;
                result = new GameObject(name);
                Engine.buildingAsset = false;
            }
            else if (type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // For any other non-component, non-abstract type with no matching file, this stub
                // returns a new instance named after the last path segment, unlike Unity, which
                // returns null.
                result = (Object)Activator.CreateInstance(type, true);
                result.name = name;
            }
            cache[key] = result;
            return result;
        }
        /// <summary>
        /// This stub always returns an empty array whatever the folder holds, unlike Unity, which
        /// returns every asset found at the path.
        /// </summary>
        public static Object[] LoadAll(string path) { return new Object[0]; }
        /// <summary>
        /// This stub unloads nothing and only returns a new AsyncOperation, unlike Unity, which
        /// frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        /// <summary>
        /// This stub has an empty body, so the asset stays loaded and cached, unlike Unity, which
        /// unloads it from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    internal static class Serializer
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngine(Type t) { return t.Assembly == engineAssembly; }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
        }

        // The fields an instance carries into a copy: what Unity would serialize for game types, every field for the
        // engine's own types (those not marked [NonSerialized]).
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Inst))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute)) && !IsEngine(t)) continue;
                    if (IsEngine(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType)) yield return f;
                }
        }

        static bool IsDataClass(Type t) { return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray; }

        static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // What Unity's serializer leaves in a new game script: empty arrays and lists, "" strings, [Serializable]
        // classes instantiated.
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7 || IsEngine(target.GetType())) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (IsEngine(f.DeclaringType) || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsDataClass(t) && !t.IsAbstract)
                {
                    object v = NewInstance(t);
                    FillDefaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        // ---- copies ----
        internal static GameObject CopyHierarchy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyNode(source, null, map, pairs);
            foreach (var p in pairs)
            {
                foreach (FieldInfo f in Fields(p.Key.GetType())) f.SetValue(p.Value, Clone(f.GetValue(p.Key), map, 0));
                if (p.Value is MonoBehaviour mb && copy.Live) Engine.AddBehaviour(mb);
            }
            return copy;
        }

        static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.selfActive = src.selfActive;
            Transform t = go.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children) CopyNode(child.gameObject, t, map, pairs);
            return go;
        }

        static object Clone(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Clone(a.GetValue(i), map, depth), i);
                    return na;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(Clone(e, map, depth));
                return list;
            }
            if (!IsDataClass(t) || depth > 10) return v;
            object copy = NewInstance(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Clone(f.GetValue(v), map, depth + 1));
            return copy;
        }

        internal static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (FieldInfo f in Fields(original.GetType())) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static string PathOf(GameObject go, GameObject root)
        {
            var names = new List<string>();
            for (Transform t = go.transform; t != null && t != root.transform; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        // ---- prefab files ----
        class Pending { public Component component; public JsonElement data; }

        internal static GameObject LoadPrefab(string file)
        {
            bool was = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                var pending = new List<Pending>();
                GameObject root = BuildNode(doc.RootElement, null, pending, file);
                foreach (Pending p in pending) Fill(p.component, p.data, root, file, true);
                return root;
            }
            finally { Engine.buildingAsset = was; }
        }

        static GameObject BuildNode(JsonElement n, Transform parent, List<Pending> pending, string file)
        {
            GameObject go;
            if (n.TryGetProperty("prefab", out JsonElement nested))
            {
                var source = (GameObject)Resources.Load(nested.GetString(), typeof(GameObject));
                go = CopyHierarchy(source);
            }
            else go = new GameObject("GameObject");
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (JsonProperty p in n.EnumerateObject())
            {
                JsonElement v = p.Value;
                switch (p.Name)
                {
                    case "name": go.name = v.GetString(); break;
                    case "tag": go.tag = v.GetString(); break;
                    case "layer": go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32(); break;
                    case "active": go.selfActive = v.GetBoolean(); break;
                    case "position": go.transform.localPosition = (Vector3)Read(v, typeof(Vector3), null, file); break;
                    case "rotation": go.transform.localRotation = (Quaternion)Read(v, typeof(Quaternion), null, file); break;
                    case "scale": go.transform.localScale = (Vector3)Read(v, typeof(Vector3), null, file); break;
                    case "components":
                        foreach (JsonElement ce in v.EnumerateArray())
                        {
                            // The last "type" names the component; an earlier one is a field of that name.
                            Type type = FindType(ce.EnumerateObject().Last(x => x.Name == "type").Value.GetString(), file);
                            if (type == null) continue;
                            Component c = type == typeof(Transform) ? go.transform : go.GetComponent(type);
                            if (c == null || !n.TryGetProperty("prefab", out _))
                            {
                                c = (Component)Activator.CreateInstance(type, true);
                                c.Attach(go);
                                go.components.Add(c);
                            }
                            pending.Add(new Pending { component = c, data = ce });
                        }
                        break;
                    case "children":
                        foreach (JsonElement child in v.EnumerateArray()) BuildNode(child, go.transform, pending, file);
                        break;
                }
            }
            return go;
        }

        static Type FindType(string name, string file)
        {
            if (!types.TryGetValue(name, out Type t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                    .FirstOrDefault(x => x.Name == name && (x.Namespace == null || x.Namespace == "UnityEngine") && typeof(Component).IsAssignableFrom(x));
                types[name] = t;
            }
            if (t == null) Debug.LogError(Path.GetFileName(file) + ": no component type " + name);
            return t;
        }

        static MemberInfo Member(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, Inst) ?? t.GetProperty(name, Inst);
                if (m is PropertyInfo pi && pi.SetMethod == null) m = null;
                if (m != null) return m;
            }
            return null;
        }

        static void Fill(object target, JsonElement data, GameObject root, string file, bool isComponent)
        {
            var given = new HashSet<string>();
            foreach (JsonProperty p in data.EnumerateObject())
            {
                if (p.Name == "type" && isComponent && p.Value.ValueKind == JsonValueKind.String && p.Value.GetString() == target.GetType().Name) continue;
                MemberInfo m = Member(target.GetType(), p.Name);
                given.Add(p.Name);
                if (m is FieldInfo f) f.SetValue(target, Read(p.Value, f.FieldType, root, file));
                else if (m is PropertyInfo pi) pi.SetValue(target, Read(p.Value, pi.PropertyType, root, file));
                else Debug.LogWarning(Path.GetFileName(file) + ": " + target.GetType().Name + " has no member " + p.Name);
            }
            if (!isComponent) return;
            FillDefaults(target);
            var c = (Component)target;
            // An inspector reference to art that the file leaves out is a blank placeholder child named after the field.
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (IsEngine(f.DeclaringType) || given.Contains(f.Name) || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && IsEngine(t) && !t.IsAbstract)) continue;
                var holder = new GameObject(f.Name);
                holder.transform.parentT = c.transform;
                c.transform.children.Add(holder.transform);
                f.SetValue(target, t == typeof(GameObject) ? holder : t == typeof(Transform) ? holder.transform : (object)Attach(holder, t));
            }
        }

        static Component Attach(GameObject go, Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.Attach(go);
            go.components.Add(c);
            return c;
        }

        static float F(JsonElement e, int i) { return (float)e[i].GetDouble(); }

        static object Read(JsonElement v, Type t, GameObject root, string file)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), t);
            if (t == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), v.GetArrayLength() > 2 ? F(v, 2) : 0f);
            if (t == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (t == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (t == typeof(Quaternion)) return v.GetArrayLength() == 4 ? new Quaternion(F(v, 0), F(v, 1), F(v, 2), F(v, 3)) : Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
            if (t == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
            if (t == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (t == typeof(Keyframe) && v.ValueKind == JsonValueKind.Array)
                return new Keyframe(F(v, 0), F(v, 1), v.GetArrayLength() > 2 ? F(v, 2) : 0f, v.GetArrayLength() > 3 ? F(v, 3) : 0f);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Read(items[i], et, root, file), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Read(item, t.GetGenericArguments()[0], root, file));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                string s = v.GetString();
                if (s.StartsWith("#") && root != null) return Reference(root, s.Substring(1), t, file);
                if (s.StartsWith("@"))
                {
                    Object asset = Resources.Load(s.Substring(1), typeof(Component).IsAssignableFrom(t) ? typeof(GameObject) : t);
                    return typeof(Component).IsAssignableFrom(t) ? (asset as GameObject)?.GetComponent(t) : asset;
                }
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
                {
                    Debug.LogWarning(Path.GetFileName(file) + ": cannot read '" + s + "' as " + t.Name);
                    return null;
                }
                var named = (Object)Activator.CreateInstance(t, true);
                named.name = s;
                return named;
            }
            object obj = t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t);
            Fill(obj, v, root, file, false);
            if (obj is Object o && o.name == "" && v.TryGetProperty("name", out _) == false) o.name = t.Name;
            return obj;
        }

        static object Reference(GameObject root, string path, Type t, string file)
        {
            Transform found = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (found == null) { Debug.LogWarning(Path.GetFileName(file) + ": no object at #" + path); return null; }
            if (t == typeof(GameObject) || t == typeof(Object)) return found.gameObject;
            return found.gameObject.GetComponent(t);
        }
    }
}
