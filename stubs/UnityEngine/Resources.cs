// Stand-in for the Unity engine (UnityEngine): Resources.Load of prefabs and assets (JSON files) and
// placeholder sprites and sounds. A plain replacement that lets the game's scripts run; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            Object o = null;
            if (type == typeof(Sprite)) o = Get("png", path, () => new Sprite());
            else if (type == typeof(AudioClip)) o = Get("wav", path, () => new AudioClip());
            else
            {
                o = Get("json", path, null);
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) o = g.GetComponent(type);
                if (type == typeof(Object)) o ??= Get("png", path, () => new Sprite()) ?? Get("wav", path, () => new AudioClip());
            }
            return type.IsInstanceOfType(o) ? o : null;
        }

        // One kind of file, loaded once.
        static Object Get(string ext, string path, Func<Object> make)
        {
            string key = ext + ":" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + "." + ext);
            if (!System.IO.File.Exists(file)) return null;
            o = make != null ? make() : FromJson(file, path);
            if (o == null) return null;
            if (o.name == "") o.name = Path.GetFileName(path);
            return cache[key] = o;
        }

        static Object FromJson(string file, string path)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException x) { Debug.LogError("Resources " + path + ".json: " + x.Message); return null; }
            using var _ = doc;
            var e = doc.RootElement;
            var ctx = new Prefab { path = path };
            if (e.TryGetProperty("type", out var tn))
            {
                var t = FindType(tn.GetString(), typeof(Object));
                if (t == null) { Debug.LogError("Resources " + path + ": unknown asset type " + tn.GetString()); return null; }
                var asset = (Object)Activator.CreateInstance(t, true);
                ctx.Set(asset, e);
                return asset;
            }
            var root = ctx.Build(e, null, Path.GetFileName(path));
            ctx.root = root;
            foreach (var (c, ce) in ctx.pending) ctx.Set(c, ce);
            return root;
        }

        // A type by simple (or full) name: the game's own namespace-less types first, then the engine's, then any.
        static Type FindType(string name, Type baseType)
        {
            if (types.TryGetValue((name, baseType), out var found)) return found;
            foreach (var a in new[] { "Assembly-CSharp", "Spine", "DOTween" })
                try { Assembly.Load(a); } catch { }
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t)).ToList();
            found = all.FirstOrDefault(t => t.Namespace == null && t.Assembly.GetName().Name == "Assembly-CSharp")
                ?? all.FirstOrDefault(t => t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) ?? all.FirstOrDefault();
            return types[(name, baseType)] = found;
        }

        class Prefab
        {
            public string path;
            public GameObject root;
            public readonly List<(Component, JsonElement)> pending = new List<(Component, JsonElement)>();

            public GameObject Build(JsonElement e, Transform parent, string defaultName)
            {
                string name = e.TryGetProperty("name", out var n) ? n.GetString() : defaultName;
                var go = new GameObject(name, true, e.TryGetProperty("size", out var size));
                if (e.TryGetProperty("active", out var a)) go.self = a.GetBoolean();
                if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
                if (e.TryGetProperty("layer", out var l)) go.layer = l.ValueKind == JsonValueKind.Number ? l.GetInt32() : LayerMask.NameToLayer(l.GetString());
                var t = go.transform;
                if (e.TryGetProperty("position", out var p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3));
                if (e.TryGetProperty("euler", out var r)) t.localEulerAngles = (Vector3)Convert(r, typeof(Vector3));
                if (e.TryGetProperty("scale", out var s)) t.localScale = (Vector3)Convert(s, typeof(Vector3));
                if (e.TryGetProperty("components", out var cs))
                    foreach (var ce in cs.EnumerateArray())
                    {
                        string tn = ce.TryGetProperty("type", out var tv) ? tv.GetString() : "(none)";
                        var type = FindType(tn, typeof(Component));
                        if (type == null) { Debug.LogError("Prefab " + path + ": unknown component type " + tn + " on " + name); continue; }
                        pending.Add((go.AddComponent(type), ce));
                    }
                if (size.ValueKind == JsonValueKind.Array) ((RectTransform)go.transform).sizeDelta = (Vector2)Convert(size, typeof(Vector2));
                if (e.TryGetProperty("children", out var ch))
                    foreach (var c in ch.EnumerateArray()) Build(c, go.transform, "GameObject").transform.SetParentQuiet(go.transform);
                return go;
            }

            // Every key but "type" set as a member of the target.
            public void Set(object target, JsonElement e)
            {
                foreach (var p in e.EnumerateObject())
                {
                    if (p.Name == "type") continue;
                    if (p.Name == "enabled" && target is Behaviour b) { b.m_enabled = p.Value.GetBoolean(); continue; }
                    FieldInfo f = null; PropertyInfo pr = null;
                    for (var t = target.GetType(); t != null && f == null && pr == null; t = t.BaseType)
                    {
                        f = t.GetField(p.Name, All);
                        pr = f == null ? t.GetProperty(p.Name, All) : null;
                        if (pr != null && pr.GetSetMethod(true) == null && !typeof(UnityEventBase).IsAssignableFrom(pr.PropertyType)) pr = null;
                    }
                    var type = f?.FieldType ?? pr?.PropertyType;
                    if (type == null) { Debug.LogError("Prefab " + path + ": " + target.GetType().Name + " has no member " + p.Name); continue; }
                    try
                    {
                        bool nested = p.Value.ValueKind == JsonValueKind.Object || p.Value.ValueKind == JsonValueKind.Array;
                        object current = !nested ? null : f != null ? f.GetValue(target) : pr.CanRead ? pr.GetValue(target) : null;
                        object v = Convert(p.Value, type, current);
                        if (f != null) f.SetValue(target, v); else if (pr.GetSetMethod(true) != null) pr.SetValue(target, v);
                    }
                    catch (Exception x)
                    {
                        Debug.LogError("Prefab " + path + ": bad value for " + target.GetType().Name + "." + p.Name + ": " + x.Message);
                    }
                }
            }

            object Convert(JsonElement v, Type type, object current = null)
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.Null: return null;
                    case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
                    case JsonValueKind.Number:
                        if (type == typeof(string)) return v.GetRawText();
                        if (type.IsEnum) return Enum.ToObject(type, v.GetInt32());
                        if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type);
                        var imp = type.GetMethod("op_Implicit", new[] { typeof(int) });
                        return imp != null && imp.ReturnType == type ? imp.Invoke(null, new object[] { v.GetInt32() }) : v.GetDouble();
                    case JsonValueKind.String:
                        string s = v.GetString();
                        if (type.IsEnum) return Enum.Parse(type, s);
                        if (!typeof(Object).IsAssignableFrom(type) || s.Length == 0) return s;
                        if (s[0] == '@')
                        {
                            var o = Load(s.Substring(1), type);
                            if (o == null) Debug.LogError("Prefab " + path + ": nothing at Resources/" + s.Substring(1) + " for a " + type.Name);
                            return o;
                        }
                        return s[0] == '#' ? Ref(s, type) : s;
                    case JsonValueKind.Array:
                        if (typeof(UnityEventBase).IsAssignableFrom(type))
                        {
                            var ev = (UnityEventBase)(current ?? Activator.CreateInstance(type, true));
                            foreach (var x in v.EnumerateArray()) Wire(ev, x.GetString());
                            return ev;
                        }
                        var items = v.EnumerateArray().ToList();
                        if (type.IsArray)
                        {
                            var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                            for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], type.GetElementType()), i);
                            return arr;
                        }
                        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
                        {
                            var list = (IList)Activator.CreateInstance(type);
                            foreach (var x in items) list.Add(Convert(x, type.GetGenericArguments()[0]));
                            return list;
                        }
                        float F(int i, float d = 0) => i < items.Count ? items[i].GetSingle() : d;
                        if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
                        if (type == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
                        if (type == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
                        if (type == typeof(Color)) return new Color(F(0), F(1), F(2), F(3, 1));
                        if (type == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
                        if (type == typeof(Quaternion)) return Quaternion.Euler(new Vector3(F(0), F(1), F(2)));
                        throw new InvalidCastException("a list can't become a " + type.Name);
                    default:
                        if (type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
                        {
                            var d = (IDictionary)Activator.CreateInstance(type);
                            foreach (var p in v.EnumerateObject()) d[p.Name] = Convert(p.Value, type.GetGenericArguments()[1]);
                            return d;
                        }
                        var obj = current ?? Activator.CreateInstance(type, true);
                        Set(obj, v);
                        return obj;
                }
            }

            // "#a/b": the object at that path under the root, as the member's type.
            object Ref(string s, Type type)
            {
                string p = s.Substring(1).Trim('/');
                var t = root == null ? null : p.Length == 0 ? root.transform : root.transform.Find(p);
                object o = t == null ? null : type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : type.IsInstanceOfType(t) ? t : t.GetComponent(type);
                if (o == null) Debug.LogError("Prefab " + path + ": no " + type.Name + " at " + s);
                return o;
            }

            // "#path:Component.Method": an inspector-wired listener.
            void Wire(UnityEventBase ev, string s)
            {
                int colon = s.LastIndexOf(':'), dot = s.LastIndexOf('.');
                if (s[0] != '#' || colon < 0 || dot < colon) { Debug.LogError("Prefab " + path + ": bad listener " + s); return; }
                var ctype = FindType(s.Substring(colon + 1, dot - colon - 1), typeof(Component));
                var target = ctype == null ? null : Ref(s.Substring(0, colon), ctype) as Component;
                string mname = s.Substring(dot + 1);
                MethodInfo m = null;
                for (var t = target?.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == mname && x.GetParameters().Length == 0);
                if (m == null) { Debug.LogError("Prefab " + path + ": no listener " + s); return; }
                ev.persistent.Add((target, m));
            }
        }
    }
}
