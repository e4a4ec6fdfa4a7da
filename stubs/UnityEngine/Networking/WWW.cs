// Engine stand-in: UnityEngine.WWW, a download that a coroutine can wait for. LoadFromCacheOrDownload
// keeps what it downloaded under Application.temporaryCachePath, one file per URL and version.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer m_Transfer;
        AssetBundle m_AssetBundle;
        bool m_AssetBundleRead;

        public WWW(string url)
        {
            this.url = url;
            m_Transfer = WebTransfer.Get(url);
        }

        WWW(string url, WebTransfer transfer)
        {
            this.url = url;
            m_Transfer = transfer;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return LoadFromCacheOrDownload(url, version, 0);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return FromCache(url, version.ToString());
        }

        static WWW FromCache(string url, string version)
        {
            string key = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url ?? ""))).ToLowerInvariant();
            string file = Path.Combine(Application.temporaryCachePath, "bundles", key + "_" + version);
            return new WWW(url, File.Exists(file) ? WebTransfer.Get(file) : WebTransfer.Get(url, file));
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Transfer.isDone; }
        }

        public float progress
        {
            get { return m_Transfer.progress; }
        }

        // null on success; "404 Not Found" for an HTTP error
        public string error
        {
            get
            {
                if (!m_Transfer.isDone)
                    return null;
                if (m_Transfer.networkError != null)
                    return m_Transfer.networkError;
                if (m_Transfer.statusCode != 0 && (m_Transfer.statusCode < 200 || m_Transfer.statusCode > 299))
                    return m_Transfer.statusCode + " " + m_Transfer.reasonPhrase;
                return null;
            }
        }

        public byte[] bytes
        {
            get { return m_Transfer.data; }
        }

        public string text
        {
            get
            {
                byte[] data = m_Transfer.data;
                bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
            }
        }

        // a new texture each time; data that is no image leaves it 8x8, as Unity's question-mark texture
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                tex.LoadImage(m_Transfer.data);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_AssetBundleRead && isDone && error == null)
                {
                    m_AssetBundleRead = true;
                    m_AssetBundle = AssetBundle.Load(m_Transfer.data, url);
                }
                return m_AssetBundle;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
            m_Transfer.Cancel();
        }
    }
}
