// Engine stand-in: UnityEngine.Networking.UnityWebRequest and its async operation, over the same
// transport as WWW. The request starts at SendWebRequest.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        WebTransfer m_Transfer;
        UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation == null)
            {
                m_Transfer = WebTransfer.Get(url);
                downloadHandler?.Attach(m_Transfer);
                m_Operation = new UnityWebRequestAsyncOperation(this);
            }
            return m_Operation;
        }

        public bool isDone
        {
            get { return m_Transfer != null && m_Transfer.isDone; }
        }

        public float downloadProgress
        {
            get { return m_Transfer != null ? m_Transfer.progress : 0f; }
        }

        public bool isNetworkError
        {
            get { return isDone && m_Transfer.networkError != null; }
        }

        public bool isHttpError
        {
            get { return isDone && m_Transfer.httpError; }
        }

        // null on success; "HTTP/1.1 404 Not Found" for an HTTP error
        public string error
        {
            get
            {
                if (isNetworkError)
                    return m_Transfer.networkError;
                if (isHttpError)
                    return "HTTP/1.1 " + m_Transfer.statusCode + " " + m_Transfer.reasonPhrase;
                return null;
            }
        }

        public void Dispose()
        {
            m_Transfer?.Cancel();
            downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        static readonly List<UnityWebRequestAsyncOperation> s_Running = new List<UnityWebRequestAsyncOperation>();

        static UnityWebRequestAsyncOperation()
        {
            // completed is raised on the frame that sees the request done
            Engine.FrameHooks += () =>
            {
                foreach (UnityWebRequestAsyncOperation op in s_Running.ToArray())
                {
                    if (op.webRequest.isDone)
                    {
                        s_Running.Remove(op);
                        op.SetDone();
                    }
                }
            };
            Engine.ResetHooks += () => s_Running.Clear();
        }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
            s_Running.Add(this);
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            get { return webRequest.downloadProgress; }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture());
        }
    }
}
