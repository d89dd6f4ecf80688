// Replaces the maker's HinxCor library (HinxCor.Win32.DownloadHelper), written from its callers.
using System;
using System.Net;
using System.Text;
using System.Threading;
using HinxCor.Unity;

namespace HinxCor.Win32
{
    /// <summary>
    /// Downloads off the main thread and hands the result back on it. Requests go through the
    /// default proxy, which Mono takes from http_proxy.
    /// </summary>
    public static class DownloadHelper
    {
        /// <summary>
        /// Readies downloads; call it on the main thread before the first one (the launcher does,
        /// in Awake): https may use TLS 1.2, and the main-thread host that delivers replies exists.
        /// </summary>
        public static void CheckSUM()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            CoroutineHelper.GetHost();
        }

        /// <summary>
        /// Fetches the address as UTF-8 text and gives it to onJson on the main thread, in a later
        /// frame; on any failure onJson gets null (the failure is logged as a warning).
        /// </summary>
        public static void DownloadJsonAsync(string url, Action<string> onJson)
        {
            CheckSUM();
            ThreadPool.QueueUserWorkItem(state =>
            {
                string json = null;
                string error = null;
                try
                {
                    using (var client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        json = client.DownloadString(url);
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                // Logged on the main thread too: log handlers may touch the engine.
                CoroutineHelper.PushJob(() =>
                {
                    if (error != null)
                    {
                        UnityEngine.Debug.LogWarning("Download failed: " + url + ": " + error);
                    }
                    onJson(json);
                });
            });
        }
    }
}
