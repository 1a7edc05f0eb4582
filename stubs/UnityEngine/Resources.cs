// Stand-in for Unity's Resources (not the real engine): assets are JSON files, one per asset, under a Resources folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>Folder that holds the asset files: &lt;app dir&gt;/Resources.</summary>
        public static string Root { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Unity reads assets from its built resource data; this stub parses the file
        /// Root/&lt;path&gt;.json instead, and a missing file gives null as it does in Unity.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!cache.TryGetValue(path, out Object asset) || asset == null)
            {
                string file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file)) return null;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                    {
                        asset = new AssetReader(path).Read(doc.RootElement, systemTypeInstance);
                    }
                }
                catch
                {
                    cache.Remove(path);
                    throw;
                }
            }
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }

        internal static void ClearCache() { cache.Clear(); }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            if (t == null) throw new InvalidDataException("Resources: unknown $type " + name);
            types[name] = t;
            return t;
        }

        /// <summary>Reads one asset file: fills fields by name, resolves $ref / #id references, builds prefabs.</summary>
        private sealed class AssetReader
        {
            private readonly string path;
            private readonly Dictionary<string, JsonElement> idElements = new Dictionary<string, JsonElement>();
            private readonly Dictionary<string, object> idObjects = new Dictionary<string, object>();
            private readonly List<ScriptableObject> created = new List<ScriptableObject>();
            private bool mainPending = true;

            public AssetReader(string path) { this.path = path; }

            public Object Read(JsonElement root, Type type)
            {
                CollectIds(root);
                Object main = (Object)ReadValue(root, type);
                if (main != null && string.IsNullOrEmpty(main.name)) main.name = Path.GetFileName(path);
                // sub-assets first, then the main one (it was created first)
                foreach (ScriptableObject so in created.Skip(1).Concat(created.Take(1)))
                    so.Awaken();
                return main;
            }

            private void CollectIds(JsonElement e)
            {
                if (e.ValueKind == JsonValueKind.Object)
                {
                    if (e.TryGetProperty("$id", out JsonElement id)) idElements[id.GetString()] = e;
                    foreach (JsonProperty p in e.EnumerateObject()) CollectIds(p.Value);
                }
                else if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement x in e.EnumerateArray()) CollectIds(x);
                }
            }

            private object ReadValue(JsonElement e, Type t)
            {
                if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                if (t.IsEnum)
                {
                    return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
                }
                if (t == typeof(bool)) return e.GetBoolean();
                if (t.IsPrimitive) return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble(), t);
                if (typeof(Object).IsAssignableFrom(t)) return Cast(ReadObject(e, t), t);
                if (t.IsArray)
                {
                    Type et = t.GetElementType();
                    var items = e.EnumerateArray().Select(x => ReadValue(x, et)).ToArray();
                    Array a = Array.CreateInstance(et, items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                    return a;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = t.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (JsonElement x in e.EnumerateArray()) list.Add(ReadValue(x, et));
                    return list;
                }
                if (e.TryGetProperty("$type", out JsonElement tn)) t = FindType(tn.GetString());
                object value = t == typeof(Color) ? new Color(0f, 0f, 0f, 1f) : t == typeof(Quaternion) ? Quaternion.identity : Clone.New(t);
                Fill(value, e);
                return value;
            }

            private static object Cast(object o, Type t)
            {
                if (o == null || t.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
                if (o is Component c && t == typeof(GameObject)) return c.gameObject;
                throw new InvalidDataException("Resources: " + o.GetType() + " is not a " + t);
            }

            private object ReadObject(JsonElement e, Type t)
            {
                if (e.TryGetProperty("$ref", out JsonElement r))
                {
                    string target = r.GetString();
                    if (!target.StartsWith("#")) return Load(target, typeof(Object));
                    string id = target.Substring(1);
                    if (idObjects.TryGetValue(id, out object known)) return known;
                    if (!idElements.TryGetValue(id, out JsonElement def)) throw new InvalidDataException("Resources: " + path + " has no $id " + id);
                    return ReadObject(def, t);
                }
                if (e.TryGetProperty("$id", out JsonElement idEl) && idObjects.TryGetValue(idEl.GetString(), out object existing)) return existing;
                Type type = e.TryGetProperty("$type", out JsonElement tn) ? FindType(tn.GetString()) : t;
                if (type == typeof(GameObject)) return ReadGameObject(e);
                if (type.IsAbstract) throw new InvalidDataException("Resources: " + path + ": $type needed for " + t);
                var obj = (Object)Clone.New(type);
                if (obj is ScriptableObject so) created.Add(so);
                Remember(e, obj);
                obj.name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "";
                Fill(obj, e);
                return obj;
            }

            /// <summary>Records $id objects; the first object made is the main asset, cached at once so assets may refer to each other.</summary>
            private void Remember(JsonElement e, object obj)
            {
                if (mainPending)
                {
                    mainPending = false;
                    cache[path] = (Object)obj;
                }
                if (e.TryGetProperty("$id", out JsonElement id)) idObjects[id.GetString()] = obj;
            }

            private GameObject ReadGameObject(JsonElement e)
            {
                GameObject go = NewGameObject(e);
                var fills = new List<KeyValuePair<Component, JsonElement>>();
                BuildTree(go, e, fills);
                foreach (var pair in fills) Fill(pair.Key, pair.Value);
                return go;
            }

            private GameObject NewGameObject(JsonElement e)
            {
                var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
                Remember(e, go);
                return go;
            }

            /// <summary>Creates the components and children first, so #id references between them resolve while filling.</summary>
            private void BuildTree(GameObject go, JsonElement e, List<KeyValuePair<Component, JsonElement>> fills)
            {
                if (e.TryGetProperty("components", out JsonElement comps))
                {
                    foreach (JsonElement ce in comps.EnumerateArray())
                    {
                        Component c = go.AddComponentInternal(FindType(ce.GetProperty("$type").GetString()), false);
                        Remember(ce, c);
                        fills.Add(new KeyValuePair<Component, JsonElement>(c, ce));
                    }
                }
                if (e.TryGetProperty("children", out JsonElement children))
                {
                    foreach (JsonElement ce in children.EnumerateArray())
                    {
                        GameObject child = NewGameObject(ce);
                        child.transform.SetParent(go.transform, false);
                        BuildTree(child, ce, fills);
                    }
                }
            }

            private void Fill(object target, JsonElement e)
            {
                FieldInfo[] fields = Clone.SerializedFields(target.GetType());
                bool isObject = target is Object;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    if (p.Name.StartsWith("$") || (isObject && p.Name == "name")) continue;
                    string alt = "m_" + char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1);
                    FieldInfo f = fields.FirstOrDefault(x => x.Name == p.Name) ?? fields.FirstOrDefault(x => x.Name == alt);
                    if (f == null)
                    {
                        Debug.LogWarning("Resources: " + path + ": " + target.GetType().Name + " has no serialized field '" + p.Name + "'");
                        continue;
                    }
                    f.SetValue(target, ReadValue(p.Value, f.FieldType));
                }
            }
        }
    }
}
