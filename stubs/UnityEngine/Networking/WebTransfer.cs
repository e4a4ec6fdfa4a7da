// Engine stand-in: the transport under WWW and UnityWebRequest. http(s) runs over HttpClient in the
// background from the moment the request starts, so it finishes on a later frame; file:// URLs and
// plain paths are read at once; a jar: URL (inside an Android package) finishes at once with an
// error and no bytes. A URL with no scheme that is not a path is taken as http://.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler())
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        static int s_InFlight;

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Data = new byte[0];
        long m_Received;
        long m_Length = -1;
        string m_SaveTo;

        internal readonly string url;

        // set before the transfer counts as done
        internal string networkError;
        internal int statusCode;
        internal string reasonPhrase;

        WebTransfer(string url)
        {
            this.url = url;
        }

        internal static int InFlight
        {
            get { return Volatile.Read(ref s_InFlight); }
        }

        internal bool isDone
        {
            get { return m_Done; }
        }

        internal float progress
        {
            get
            {
                if (m_Done)
                    return 1f;
                long length = Interlocked.Read(ref m_Length);
                return length > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref m_Received) / length) : 0f;
            }
        }

        // the body received (empty until done)
        internal byte[] data
        {
            get { return m_Done ? m_Data : new byte[0]; }
        }

        internal bool httpError
        {
            get { return m_Done && statusCode >= 400; }
        }

        internal static WebTransfer Get(string url)
        {
            return Get(url, null);
        }

        // saveTo: a file that gets the body of a successful http(s) answer before the transfer is done
        internal static WebTransfer Get(string url, string saveTo)
        {
            WebTransfer t = new WebTransfer(url);
            t.m_SaveTo = saveTo;
            t.Begin();
            return t;
        }

        internal void Cancel()
        {
            if (!m_Done)
                m_Cancel.Cancel();
        }

        void Begin()
        {
            string u = url ?? "";
            if (u.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                Fail("Unsupported Protocol");
                return;
            }
            if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(u))
            {
                ReadFile(u);
                return;
            }
            if (u.Length == 0)
            {
                Fail("Malformed URL");
                return;
            }
            if (!u.Contains("://"))
                u = "http://" + u;
            Uri uri;
            if (!Uri.TryCreate(u, UriKind.Absolute, out uri))
            {
                Fail("Malformed URL");
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Fail("Unsupported Protocol");
                return;
            }
            Interlocked.Increment(ref s_InFlight);
            Task.Run(() => Download(uri)).ContinueWith(_ => Interlocked.Decrement(ref s_InFlight));
        }

        void ReadFile(string u)
        {
            string path = u;
            if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri;
                path = Uri.TryCreate(u, UriKind.Absolute, out uri) && uri.IsFile ? uri.LocalPath : u.Substring(Math.Min(u.Length, "file://".Length));
            }
            if (!File.Exists(path))
            {
                Fail("Cannot connect to destination host");
                return;
            }
            try
            {
                m_Data = File.ReadAllBytes(path);
            }
            catch (IOException)
            {
                Fail("Cannot connect to destination host");
                return;
            }
            m_Done = true;
        }

        void Fail(string message)
        {
            networkError = message;
            m_Data = new byte[0];
            m_Done = true;
        }

        async Task Download(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                {
                    statusCode = (int)response.StatusCode;
                    reasonPhrase = response.ReasonPhrase ?? "";
                    Interlocked.Exchange(ref m_Length, response.Content.Headers.ContentLength ?? -1);
                    MemoryStream body = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                    {
                        byte[] buffer = new byte[65536];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                    }
                    m_Data = body.ToArray();
                    if (m_SaveTo != null && response.IsSuccessStatusCode)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(m_SaveTo));
                        File.WriteAllBytes(m_SaveTo, m_Data);
                    }
                    m_Done = true;
                }
            }
            catch (OperationCanceledException)
            {
                Fail("Request aborted");
            }
            catch (HttpRequestException e)
            {
                SocketException socket = e.InnerException as SocketException;
                bool unresolved = socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain || socket.SocketErrorCode == SocketError.NoData);
                Fail(unresolved ? "Cannot resolve destination host" : "Cannot connect to destination host");
            }
            catch (IOException)
            {
                Fail("Cannot connect to destination host");
            }
        }
    }
}
