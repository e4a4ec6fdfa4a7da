// Engine stand-in: UnityEngine.AssetBundle, AssetBundleManifest and AssetBundleRequest.
//
// A bundle file (what the game server stand-in serves; WWW.assetBundle, AssetBundle.LoadFromMemory
// and LoadFromFile read it) is UTF-8 JSON:
//   {"name": "items", "assets": ["Items/Axe", "Icons/Axe"], "scenes": ["Island"]}
// and the manifest bundle also holds the manifest, each bundle's name with its direct dependencies:
//   {"name": "android", "manifest": {"items": ["common"], "common": []}}
// Loading a bundle makes its scenes loadable by SceneManager. An asset name given to LoadAsset
// matches the listed path it equals, ends with or is the end of ("Assets/ResourcesBundles/Items/Axe.prefab"
// and "Axe" find "Items/Axe"; case and extension ignored) and loads through Resources (the host's registrations,
// else a placeholder). The manifest bundle's asset "AssetBundleManifest" is its AssetBundleManifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        const string ManifestAssetName = "AssetBundleManifest";

        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        readonly List<string> m_Assets = new List<string>();
        readonly List<string> m_Scenes = new List<string>();
        AssetBundleManifest m_Manifest;

        static AssetBundle()
        {
            Engine.ResetHooks += () => s_Loaded.Clear();
        }

        AssetBundle()
        {
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return m_Scenes.Count > 0; }
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Load(binary, "Memory");
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Load(File.ReadAllBytes(path), path);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return s_Loaded.ToArray();
        }

        // reads a bundle file; null (and an error) when the data is no bundle or the bundle is loaded already
        internal static AssetBundle Load(byte[] data, string source)
        {
            JObject json = null;
            try
            {
                if (data != null && data.Length > 0)
                    json = JToken.Parse(Encoding.UTF8.GetString(data).TrimStart('\uFEFF')) as JObject;
            }
            catch (JsonException)
            {
            }
            if (json == null)
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because it was not built with the right version or build target.");
                return null;
            }
            string name = (string)json["name"] ?? "";
            if (s_Loaded.Any(b => b.name == name))
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = new AssetBundle { name = name };
            if (json["assets"] is JArray assets)
                bundle.m_Assets.AddRange(assets.Select(a => (string)a));
            if (json["scenes"] is JArray scenes)
                bundle.m_Scenes.AddRange(scenes.Select(s => (string)s));
            if (json["manifest"] is JObject manifest)
            {
                bundle.m_Manifest = new AssetBundleManifest(manifest.Properties()
                    .Select(p => new KeyValuePair<string, string[]>(p.Name, p.Value is JArray deps ? deps.Select(d => (string)d).ToArray() : new string[0])));
                bundle.m_Manifest.name = ManifestAssetName;
            }
            s_Loaded.Add(bundle);
            SceneManager.AddBundleScenes(bundle.m_Scenes);
            return bundle;
        }

        // the listed path an asset name stands for
        string Resolve(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string n = name.Replace('\\', '/');
            string ext = Path.GetExtension(n);
            foreach (string path in m_Assets)
            {
                string p = path.Replace('\\', '/');
                foreach (string candidate in new[] { n, ext.Length > 0 ? n.Substring(0, n.Length - ext.Length) : n })
                {
                    if (string.Equals(candidate, p, StringComparison.OrdinalIgnoreCase)
                        || candidate.EndsWith("/" + p, StringComparison.OrdinalIgnoreCase)
                        || p.EndsWith("/" + candidate, StringComparison.OrdinalIgnoreCase))
                        return path;
                }
            }
            return null;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Manifest != null && string.Equals(name, ManifestAssetName, StringComparison.OrdinalIgnoreCase)
                && type.IsAssignableFrom(typeof(AssetBundleManifest)))
                return m_Manifest;
            string path = Resolve(name);
            return path == null ? null : Resources.Load(path, type);
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = LoadAsset(name, type);
            return new AssetBundleRequest(asset, asset != null ? new[] { asset } : new Object[0]);
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> all = m_Assets.Select(p => Resources.Load(p, type)).Where(o => o != null).ToList();
            if (m_Manifest != null && type.IsAssignableFrom(typeof(AssetBundleManifest)))
                all.Add(m_Manifest);
            return all.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return m_Assets.Select(a => a.ToLowerInvariant()).ToArray();
        }

        public string[] GetAllScenePaths()
        {
            return m_Scenes.Select(s => "Assets/Scenes/" + s + ".unity").ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            OnDestroyedByEngine();
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest(IEnumerable<KeyValuePair<string, string[]>> bundles)
        {
            foreach (KeyValuePair<string, string[]> b in bundles)
                m_Dependencies[b.Key] = b.Value;
        }

        public string[] GetAllAssetBundles()
        {
            return m_Dependencies.Keys.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return m_Dependencies.TryGetValue(assetBundleName, out deps) ? deps.ToArray() : new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Stack<string> open = new Stack<string>(GetDirectDependencies(assetBundleName).Reverse());
            while (open.Count > 0)
            {
                string d = open.Pop();
                if (d == assetBundleName || all.Contains(d))
                    continue;
                all.Add(d);
                foreach (string next in GetDirectDependencies(d).Reverse())
                    open.Push(next);
            }
            return all.ToArray();
        }

        // a listed bundle's hash is the MD5 of its name; an unknown bundle's is all zeros
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            if (assetBundleName == null || !m_Dependencies.ContainsKey(assetBundleName))
                return new Hash128();
            byte[] md5 = MD5.HashData(Encoding.UTF8.GetBytes(assetBundleName));
            return new Hash128(BitConverter.ToUInt32(md5, 0), BitConverter.ToUInt32(md5, 4), BitConverter.ToUInt32(md5, 8), BitConverter.ToUInt32(md5, 12));
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset, Object[] allAssets)
        {
            this.asset = asset;
            this.allAssets = allAssets;
            SetDone();
        }

        public Object asset { get; private set; }

        public Object[] allAssets { get; private set; }
    }
}
