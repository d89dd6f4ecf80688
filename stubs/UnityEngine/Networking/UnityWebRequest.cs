// Stands in for the Unity engine: UnityWebRequest, UnityWebRequestTexture,
// UnityWebRequestAsyncOperation and DownloadHandler. The request is real (System.Net, which
// honours http_proxy under Mono) and runs on a worker thread; the operation is done when it ends.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Fetch runs on a worker thread and fills downloadHandler, error and both flags before it
    /// marks the operation done.
    /// </summary>
    public class DownloadHandler
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string text
        {
            get { return m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data); }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        /// <summary>
        /// Unity attaches a DownloadHandlerTexture here; this stub returns a plain request whose
        /// handler keeps only the raw bytes.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;

        internal UnityWebRequest(string url)
        {
            this.url = url;
        }

        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();

        // Could not connect or read (bad address, refused, timed out ...).
        public bool isNetworkError { get; private set; }

        // The server answered with a status of 400 or more.
        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(() =>
            {
                Fetch();
                operation.m_Done = true;
            });
            return operation;
        }

        private void Fetch()
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                {
                    downloadHandler.m_Data = Read(response);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                var response = (HttpWebResponse)e.Response;
                isHttpError = true;
                error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription;
                downloadHandler.m_Data = Read(response);
                response.Dispose();
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        private static byte[] Read(WebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Unity frees the request here; this stub holds nothing to free.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
