// Stand-in for Unity's serializer: JsonUtility (Unity's field rules, handed on to
// System.Text.Json), Resources.Load over the game data files in Resources/ (JSON: assets by type,
// each by name with its fields; asset fields hold another asset's name, GameObject fields a
// prefab's), Resources.FindObjectsOfTypeAll, and the rule that serializable arrays, lists,
// events and classes of created or loaded objects are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        static bool Serializable(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType);

        static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(Serializable);

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsComposite(Type t) => t.IsSerializable && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t);

        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            object obj = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            FillDefaults(obj);
            return obj;
        }

        internal static void FillDefaults(object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType, element = ElementType(t);
                if (t.IsArray) f.SetValue(obj, Array.CreateInstance(element, 0));
                else if (element != null || typeof(Events.UnityEventBase).IsAssignableFrom(t)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (IsComposite(t) && !t.IsValueType) f.SetValue(obj, Create(t));
            }
        }

        internal static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: case Object _: return null;
                case string s: return s;
                case bool b: return b;
                case Enum e: return Convert.ToInt64(e);
                case IConvertible c: return c.ToDouble(null);
                case IList list:
                    var array = new JsonArray();
                    foreach (object item in list) array.Add(Write(item));
                    return array;
            }
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var json = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType())) json[f.Name] = Write(f.GetValue(value));
            return json;
        }

        // Reads a node into a value of type t; refs resolves an asset's name (data files only).
        internal static object Read(JsonNode node, Type t, object existing, Func<string, Type, Object> refs)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return refs?.Invoke((string)node, t);
            if (t == typeof(string)) return (string)node;
            if (t == typeof(bool)) return (bool)node;
            if (t.IsEnum) return node.GetValueKind() == System.Text.Json.JsonValueKind.String
                ? Enum.Parse(t, (string)node) : Enum.ToObject(t, (long)(double)node);
            if (t.IsPrimitive) return Convert.ChangeType((double)node, t);
            Type element = ElementType(t);
            if (element != null)
            {
                object[] items = node.AsArray().Select(n => Read(n, element, null, refs)).ToArray();
                IList list = t.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Length; i++)
                    if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return existing;
            object obj = existing ?? Create(t);
            Populate(obj, node.AsObject(), refs);
            return obj;
        }

        internal static void Populate(object obj, JsonObject json, Func<string, Type, Object> refs)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (json.TryGetPropertyValue(f.Name, out JsonNode value))
                    f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj), refs));
            FillDefaults(obj);
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => Serializer.Write(obj).ToJsonString();

        public static T FromJson<T>(string json)
        {
            if (json == null) throw new ArgumentNullException(nameof(json));
            return (T)Serializer.Read(JsonNode.Parse(json), typeof(T), null, null);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets;

        public static T Load<T>(string path) where T : Object
        {
            if (assets == null) LoadAll();
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.SceneComponents(true).OfType<T>().ToArray();

        static void LoadAll()
        {
            assets = new Dictionary<string, Object>();
            // Each file: { "TypeName": { "assetName": { fields }, ... }, ... }
            var entries = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*.json")
                .SelectMany(f => JsonNode.Parse(File.ReadAllText(f)).AsObject())
                .SelectMany(group => group.Value.AsObject().Select(asset => (type: group.Key, asset.Key, asset.Value))).ToList();
            Type[] types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetTypes()).Where(t => typeof(ScriptableObject).IsAssignableFrom(t)).ToArray();
            foreach (var entry in entries)
            {
                Type type = types.FirstOrDefault(t => t.Name == entry.type) ?? throw new TypeLoadException(entry.type);
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                asset.name = entry.Key;
                assets[entry.Key] = asset;
            }
            foreach (var entry in entries) Serializer.Populate(assets[entry.Key], entry.Value.AsObject(), Resolve);
        }

        static Object Resolve(string name, Type type)
        {
            if (assets.TryGetValue(name, out Object asset)) return asset;
            if (type == typeof(GameObject))
                return Host.prefabs.TryGetValue(name, out GameObject prefab) ? prefab : throw new KeyNotFoundException("No prefab " + name);
            // Art (Sprite, Material, AudioClip, ...) is a blank placeholder of that name.
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return assets[name] = asset;
        }
    }
}
