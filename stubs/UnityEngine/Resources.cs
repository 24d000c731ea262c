// Stand-in for Unity's Resources folder and its importers: prefab JSON, ScriptableObject assets, text, sprites and sounds, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public class AudioClip : Object { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Awake and OnEnable are not called on the new instance here, while Unity's CreateInstance
        /// calls both.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public static class Resources
    {
        /// <summary>Stand-in only: the folder that holds the build's Resources.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".asset", ".bytes", ".txt", ".png", ".wav" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out var obj))
            {
                // Only files with these six extensions are found, so an asset of any other type
                // gives null, while Unity's Resources.Load finds every imported asset type.
                var file = extensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
                if (file == null) return null;
                obj = Import(file, type);
                if (obj == null) return null;
                obj.name = Path.GetFileNameWithoutExtension(file);
                cache[path] = obj;
            }
            return type.IsInstanceOfType(obj) ? obj : null;
        }

        static Object Import(string file, Type type)
        {
            switch (Path.GetExtension(file))
            {
                case ".prefab": return Prefab.Build(JObject.Parse(File.ReadAllText(file)));
                case ".asset":
                    // A .asset file loaded as plain Object, or as an abstract or
                    // non-ScriptableObject type, gives null here, while Unity builds the asset
                    // from its own stored script type.
                    if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
                    var so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    return so;
                case ".png":
                    var b = File.ReadAllBytes(file);
                    int W(int at) => b.Length >= at + 4 ? (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3] : 1;
                    // Only the size is read, from the PNG header's width and height at bytes 16
                    // and 20, with 1 for a file too short to hold them; no pixels are loaded,
                    // unlike a Unity sprite.
                    return new Sprite { rect = new Rect(0, 0, W(16), W(20)) };
                case ".wav": return new AudioClip();
                default: return new TextAsset { bytes = File.ReadAllBytes(file) };
            }
        }
    }

    /// <summary>Builds a prefab asset (not in the scene) from the JSON node format of the project's assets.</summary>
    static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(JObject json)
        {
            var fills = new List<(Component, JObject)>();
            var root = Node(json, null, fills);
            foreach (var (c, j) in fills)
                foreach (var p in j.Properties())
                    if (p.Name != "type") Set(c, p.Name, p.Value, root);
            return root;
        }

        static GameObject Node(JObject j, Transform parent, List<(Component, JObject)> fills)
        {
            var go = new GameObject((string)j["name"] ?? "GameObject", true);
            if (j["active"] != null) go.m_Active = (bool)j["active"];
            if (j["layer"] != null) go.layer = j["layer"].Type == JTokenType.String ? LayerMask.NameToLayer((string)j["layer"]) : (int)j["layer"];
            if (j["rect"] != null)
            {
                go.transform.MakeRect();
                ((RectTransform)go.transform).sizeDelta = (Vector2)Convert(j["rect"], typeof(Vector2), go);
            }
            var t = go.transform;
            if (j["position"] != null) t.m_LocalPosition = (Vector3)Convert(j["position"], typeof(Vector3), go);
            if (j["rotation"] != null) t.m_LocalRotation = Quaternion.Euler((Vector3)Convert(j["rotation"], typeof(Vector3), go));
            if (j["scale"] != null) t.m_LocalScale = (Vector3)Convert(j["scale"], typeof(Vector3), go);
            if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
            foreach (JObject c in (JArray)j["components"] ?? new JArray())
                fills.Add((go.AddComponent(FindType((string)c["type"])), c));
            foreach (JObject child in (JArray)j["children"] ?? new JArray()) Node(child, t, fills);
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))
                ?? throw new InvalidOperationException("Prefab: no component type " + name);
            return types[name] = t;
        }

        static void Set(object target, string name, JToken value, GameObject root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var f = t.GetField(name, all);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                var p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new InvalidOperationException("Prefab: " + target.GetType().Name + " has no member " + name);
        }

        static object Convert(JToken v, Type t, GameObject root)
        {
            if (v.Type == JTokenType.Null) return null;
            if (v.Type == JTokenType.String && typeof(Object).IsAssignableFrom(t))
            {
                var s = (string)v;
                if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), t) ?? throw new InvalidOperationException("Prefab: missing asset " + s);
                if (s.StartsWith("@"))
                {
                    var node = root.transform.Find(s.Substring(1)) ?? throw new InvalidOperationException("Prefab: no node " + s);
                    if (t == typeof(GameObject)) return node.gameObject;
                    return typeof(Transform).IsAssignableFrom(t) ? node : node.gameObject.GetComponent(t) ?? throw new InvalidOperationException("Prefab: no " + t.Name + " at " + s);
                }
            }
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Quaternion))
            {
                var a = v.Select(x => (float)x).Concat(Enumerable.Repeat(0f, 4)).ToArray();
                if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
                if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
                if (t == typeof(Quaternion)) return Quaternion.Euler(a[0], a[1], a[2]);
                var c = new Color(a[0], a[1], a[2], v.Count() > 3 ? a[3] : 1f);
                return t == typeof(Color) ? (object)c : (Color32)c;
            }
            if (t.IsArray)
            {
                var items = ((JArray)v).Select(x => Convert(x, t.GetElementType(), root)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (JArray)v) list.Add(Convert(x, t.GetGenericArguments()[0], root));
                return list;
            }
            if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (int)v);
            if (v is JObject o && !t.IsPrimitive && t != typeof(string))
            {
                var obj = Activator.CreateInstance(t);
                foreach (var p in o.Properties()) Set(obj, p.Name, p.Value, root);
                return obj;
            }
            return v.ToObject(t);
        }
    }
}
