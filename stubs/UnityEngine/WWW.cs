// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// WWW: an HTTP GET on a background task (only loopback hosts are contacted; any other host fails with an
// error, as if unreachable) or a file:// read. A coroutine that yields it waits until isDone.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly string m_Url;
        volatile bool m_IsDone;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_AssetBundle;

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(() => Fetch());
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        void Fetch()
        {
            try
            {
                Uri uri = new Uri(m_Url);
                if (uri.IsFile) m_Bytes = File.ReadAllBytes(uri.LocalPath);
                else if (!uri.IsLoopback) m_Error = "Couldn't resolve host name";
                else
                {
                    HttpResponseMessage response = s_Client.GetAsync(uri).Result;
                    m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_Error = inner is FileNotFoundException || inner is DirectoryNotFoundException ? "Couldn't open file " + m_Url : inner.Message;
            }
            m_IsDone = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public string error { get { return m_IsDone ? m_Error : null; } }
        public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // There is no real asset bundle format here: the bundle's main asset is the downloaded data as a TextAsset.
        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && m_IsDone && m_Error == null)
                    m_AssetBundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(m_Url).AbsolutePath), m_Bytes);
                return m_AssetBundle;
            }
        }

        public void Dispose() { }
    }
}
