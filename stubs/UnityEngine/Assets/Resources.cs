// Engine stand-in: UnityEngine.Resources. Prefabs and ScriptableObjects come from factories the host
// registers by path (Resources.Register); text files come from the Resources folder beside the
// program (any extension; the path leaves it out); art nobody registered (sprites, textures,
// sounds, materials, ...) loads as a blank placeholder named after the path's last part. A prefab,
// ScriptableObject or text that is not there loads as null, as in Unity. Paths ignore case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> s_Factories = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_Made = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_TextsAndPlaceholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Host-facing: the asset at this path is made by factory on first load (a GameObject
        /// is built as a prefab, outside the scenes) and kept for later loads.</summary>
        public static void Register(string path, Func<Object> factory)
        {
            string key = Normalize(path);
            s_Factories[key] = factory;
            s_Made.Remove(key);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
                return null;
            string key = Normalize(path);
            Type type = systemTypeInstance ?? typeof(Object);

            Object made = Made(key);
            if (made != null)
            {
                if (type.IsInstanceOfType(made))
                    return made;
                GameObject go = made as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type))
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                        return c;
                }
            }

            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(key);
                if (text != null)
                    return text;
            }
            return Placeholder(key, type);
        }

        static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        static string LastPart(string key)
        {
            return key.Substring(key.LastIndexOf('/') + 1);
        }

        static Object Made(string key)
        {
            Func<Object> factory;
            if (!s_Factories.TryGetValue(key, out factory))
                return null;
            Object made;
            if (s_Made.TryGetValue(key, out made) && made)
                return made;
            made = null;
            Engine.BuildAsset(() =>
            {
                made = factory();
                return made as GameObject;
            });
            if (made != null)
                s_Made[key] = made;
            return made;
        }

        // ---- text files beside the program ----

        static TextAsset LoadText(string key)
        {
            string cacheKey = typeof(TextAsset).FullName + ":" + key;
            Object cached;
            if (s_TextsAndPlaceholders.TryGetValue(cacheKey, out cached) && cached)
                return (TextAsset)cached;
            string file = FindFile(key);
            if (file == null)
                return null;
            TextAsset text = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            s_TextsAndPlaceholders[cacheKey] = text;
            return text;
        }

        // the file whose path under Resources, less its extension, is key (any case)
        static string FindFile(string key)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = key.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir))
                    return null;
                string exact = Path.Combine(dir, parts[i]);
                dir = Directory.Exists(exact)
                    ? exact
                    : Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null)
                    return null;
            }
            if (!Directory.Exists(dir))
                return null;
            string last = parts[parts.Length - 1];
            // Any file whose name, less its extension, matches is taken, while Unity makes
            // TextAssets only from files of its supported text extensions (such as .txt, .json or
            // .bytes); when several match, an exact-case name wins, otherwise the first in ordinal
            // order.
            string[] files = Directory.GetFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToArray();
            return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == last) ?? files.FirstOrDefault();
        }

        // ---- blank art ----

        static Object Placeholder(string key, Type type)
        {
            if (type == typeof(Object) || type.IsAbstract || type.IsInterface
                || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)
                || typeof(ScriptableObject).IsAssignableFrom(type) || typeof(TextAsset).IsAssignableFrom(type))
                return null;
            string cacheKey = type.FullName + ":" + key;
            Object cached;
            if (s_TextsAndPlaceholders.TryGetValue(cacheKey, out cached) && cached)
                return cached;
            // A Sprite, Texture2D or other art type with a public or private parameterless
            // constructor gives a blank object named after the path's last part, where Unity
            // returns null for an asset that is not there.
            Object blank;
            if (type == typeof(Sprite))
                blank = Sprite.Placeholder(LastPart(key));
            else
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor == null)
                    return null;
                blank = (Object)ctor.Invoke(null);
                blank.name = LastPart(key);
            }
            s_TextsAndPlaceholders[cacheKey] = blank;
            return blank;
        }
    }
}
