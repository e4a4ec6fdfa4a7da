// Engine stand-in: UnityEngine.AssetBundle, AssetBundleManifest and AssetBundleRequest.
//
// A bundle file (what the game server stand-in serves; WWW.assetBundle reads it) is UTF-8 JSON:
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
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest(IEnumerable<KeyValuePair<string, string[]>> bundles)
        {
            foreach (KeyValuePair<string, string[]> b in bundles)
                m_Dependencies[b.Key] = b.Value;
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
