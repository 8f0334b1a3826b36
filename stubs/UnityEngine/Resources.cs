// Stand-in for Unity's engine: Resources.Load (assets the host added, text files in Resources/ beside the
// running assembly, else a blank placeholder: missing art), TextAsset and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            this.text = text;
            bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
            text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
        }

        public string text { get; private set; }
        public byte[] bytes { get; private set; }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

        // Loaded files and placeholders, so a path gives the same object each time.
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            Object asset = Host.GetAsset(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset))
                    return asset;
                if (asset is Component && type == typeof(GameObject))
                    return ((Component)asset).gameObject;
                if (asset is GameObject && typeof(Component).IsAssignableFrom(type) && ((GameObject)asset).GetComponent(type) != null)
                    return ((GameObject)asset).GetComponent(type);
            }

            string key = path + "|" + type.FullName;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null)
                return found;
            // When neither a host asset nor a text file matches, this stub returns and caches a
            // placeholder object instead of null, while Unity's Resources.Load returns null for a
            // path it cannot find.
            found = LoadText(path, type) ?? Placeholder(path, type);
            if (found != null)
                loaded[key] = found;
            return found;
        }

        static Object LoadText(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset)))
                return null;
            foreach (string extension in textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
            }
            return null;
        }

        // An empty prefab for GameObject (or an untyped load), one holding the component for a component type,
        // else a blank object of the type asked.
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(LastPart(path), false);
                prefab.isAsset = true;
                if (type == typeof(Object) || type == typeof(GameObject))
                    return prefab;
                return type.IsAbstract ? null : prefab.AddComponent(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
                return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = LastPart(path);
            return blank;
        }

        internal static string LastPart(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// This does nothing in the stub and returns void, whereas Unity's version unloads
        /// unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
